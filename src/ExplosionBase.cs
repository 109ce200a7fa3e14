/*
 * Keeps a static registry that pairs each explosion prefab with one clone made from it, so callers
 * passing an inactive prefab get back a reusable live copy instead of the prefab itself.
 * CreatePrefabInstance fills the registry, OnDestroy frees a destroyed clone's slot, and
 * ClearStaticData asks each clone still registered to turn off lights and stop coroutines.
 * ExplosionRandomList swaps its entries for such clones on Awake and forwards each explosion call
 * to one of them picked at random.
 */
using UnityEngine;

[System.Serializable] public class ExplosionBase : MonoBehaviour{
	
	/// <summary>
	/// Count of registry slots ever used; slots below it may hold null after OnDestroy, and it is
	/// never lowered, so freed slots get reused instead.
	/// </summary>
	[System.NonSerialized] public static int s_explosion_instances_cnt = 0;
	[System.NonSerialized] public static ExplosionBase[] s_explosion_instance_list = new ExplosionBase[100];
	[System.NonSerialized] public static ExplosionBase[] s_explosion_prefab_list = new ExplosionBase[100];
	/// <summary>
	/// Leaves the registry entries in place; only the live clones are told to stop their lights and
	/// coroutines.
	/// </summary>
	public static void ClearStaticData(){
		for (int x=0;x<s_explosion_instances_cnt;x++){
			if (s_explosion_instance_list[x]){
				s_explosion_instance_list[x].DeactivateLightsAll();
				s_explosion_instance_list[x].StopAllCoroutinesMy();
			}
		}
	}
	
	public virtual void OnDestroy(){
		for (int x=0;x<s_explosion_instances_cnt;x++){
			// Clearing both parallel entries lets CreatePrefabInstance fill this slot with a new
			// pair later.
			if (s_explosion_instance_list[x] == this){
				s_explosion_instance_list[x] = null;
				s_explosion_prefab_list[x] = null;
				return;
			}
		}
	}
	
	
	// overriding 
	public virtual void OnExplosion(Vector3 pos){}
	public virtual void OnExplosion(Vector3 pos, Quaternion rot){}
	public virtual void OnExplosion(Transform _attach_to){}
	// another overriding
	public virtual void OnExplosionSelf(){}
	public virtual void DeactivateLightsAll(){}
	
	public virtual void StopAllCoroutinesMy(){}
	
	public virtual bool IsInstanced(){
		return false;
	}
	
	/// unity have very lame instancing system 
	/// - unable dynamicaly instance particle systems ( dont clone )
	public static ExplosionBase CreatePrefabInstance(
		ExplosionBase _explosion_instance){
		
		ExplosionBase _ret_explosion = _explosion_instance;
		if (!_explosion_instance) return _ret_explosion;
		
		
		// An object that is already active counts as a live instance and comes back unchanged;
		// only inactive prefabs are cloned.
		if (_explosion_instance.gameObject.active) return _ret_explosion;
		
		
		// stupid search
		for (int x=0;x<s_explosion_instances_cnt;x++){
			if (s_explosion_prefab_list[x] == _explosion_instance 
				&& s_explosion_instance_list[x]){
				return s_explosion_instance_list[x];
			}
		}
		// create clone - store in s_explosion_instance_list table and restore 
		// instance of clone	
		GameObject _go = 
			(GameObject)GameObject.Instantiate(_explosion_instance.gameObject);
		// Clones made while static player data is loading survive scene changes.
		if (globals.s_loading_static_player_data)
			DontDestroyOnLoad( _go );
		_ret_explosion = (ExplosionBase)_go.GetComponent(typeof(ExplosionBase));
		// overwrite empty slots
		bool found = false;
		// Fills the first slot freed by OnDestroy before growing the count.
		for (int x=0;x<s_explosion_instances_cnt;x++){
			if (s_explosion_instance_list[x] == null){
				s_explosion_instance_list[x] = _ret_explosion;
				s_explosion_prefab_list[x] = _explosion_instance;
				found = true;
				break;
			}
		}
		// Once all 100 slots are used, the clone is still returned but not registered, so a later
		// call with the same prefab makes another clone.
		if (!found && s_explosion_instances_cnt < s_explosion_instance_list.Length){
			s_explosion_instance_list[s_explosion_instances_cnt] = _ret_explosion;
			s_explosion_prefab_list[s_explosion_instances_cnt] = _explosion_instance;
			s_explosion_instances_cnt ++;
		}
		return _ret_explosion;
	}
	
	public virtual void Main(){}
}

/// special explosion prefab - contains few explosions and 
/// spawns one explosion between them randomly
[System.Serializable] public class ExplosionRandomList : ExplosionBase{
	public ExplosionBase[] explosion_list;
	public bool particle_instanced = false;
	ExplosionBase m_temp_explosion = null;
	public ExplosionRandomList(){}
	/// <summary>
	/// Replaces each listed prefab with its registered clone so later explosions play on live
	/// objects.
	/// </summary>
	public virtual void Awake(){
		if (explosion_list != null){
			for (int x=0;x<explosion_list.Length;x++)
				explosion_list[x] = 
					ExplosionBase.CreatePrefabInstance(explosion_list[x]);
		}
	}
	public override void OnExplosion(Vector3 pos){
		if (explosion_list != null && explosion_list.Length > 0){
			// Integer Random.Range excludes its upper bound: with three entries the pick is 0, 1
			// or 2.
			m_temp_explosion = 
				explosion_list[Random.Range(0,explosion_list.Length)];
			if (m_temp_explosion) m_temp_explosion.OnExplosion(pos);
		}
	}
	public override void OnExplosion(Vector3 pos, Quaternion rot){
		if (explosion_list != null && explosion_list.Length > 0){
			m_temp_explosion = 
				explosion_list[Random.Range(0,explosion_list.Length)];
			if (m_temp_explosion) m_temp_explosion.OnExplosion(pos, rot);
		}
	}
	public override void OnExplosion(Transform _attach_to){
		if (explosion_list != null && explosion_list.Length > 0){
			m_temp_explosion = 
				explosion_list[Random.Range(0,explosion_list.Length)];
			if (m_temp_explosion) m_temp_explosion.OnExplosion(_attach_to);
		}
	}
	public override void OnExplosionSelf(){
		if (explosion_list != null && explosion_list.Length > 0){
			m_temp_explosion = 
				explosion_list[Random.Range(0,explosion_list.Length)];
			if (m_temp_explosion) m_temp_explosion.OnExplosionSelf();
		}
	}
	/// <summary>
	/// Unlike the explosion calls, this and StopAllCoroutinesMy reach every entry, not a random
	/// one.
	/// </summary>
	public override void DeactivateLightsAll(){
		if (explosion_list != null && explosion_list.Length > 0){
			for (int x=0;x<explosion_list.Length;x++)
				if (explosion_list[x])
					explosion_list[x].DeactivateLightsAll();
		}
	}
	
	public override void StopAllCoroutinesMy(){
		
		if (explosion_list != null && explosion_list.Length > 0){
			for (int x=0;x<explosion_list.Length;x++)
				if (explosion_list[x])
					explosion_list[x].StopAllCoroutinesMy();
		}
	}
	/// <summary>
	/// Reports the inspector flag rather than checking the entries.
	/// </summary>
	public override bool IsInstanced(){
		return particle_instanced;
	}
}
