using UnityEngine;

/// <summary>
/// One pool per enemy prefab. SpawnEnemy clones instances lazily, one per call, until the pool
/// reaches the capacity given to Init. Inactive instances are reused before any new clone is made.
/// </summary>
[System.Serializable] public class EnemyArray{
	EnemyInfo m_enemy_prefab;
	int m_enemy_cnt;
	eEnemyType m_enemy_type;
	EnemyInfo[] m_enemy_list;
	int m_active_ix;
	
	public EnemyArray(){
		m_enemy_type = eEnemyType.NONE;
	}
	
	public virtual void Init(
		int _cnt, 
		EnemyInfo _enemy_prefab,
		eEnemyType _enemy_type
	){
		m_enemy_prefab = _enemy_prefab;
		m_enemy_type = _enemy_type;
		m_enemy_list = new EnemyInfo[_cnt];
	}
	// call from enemy_manager start
	public virtual void CreateEnemyInstances(){
		GameObject _go = null;
		m_enemy_prefab.PrefabInit();
		m_enemy_prefab.SetEnemyArray(this);
		m_enemy_prefab.gameObject.SetActive( false );
	}
	
	//  return null - if all enemy list is active
	public virtual EnemyInfo SpawnEnemy(Vector3 pos, Quaternion rot){
		
		// 100 is the size of the manager's active array, so spawning stops before AddEnemy would
		// write past its end.
		if (EnemyManager.GetInstance().GetActiveEnemyCnt( ) >= 100){
			return null;
		}
		
		EnemyInfo temp_enemy = null;
		// The slot after the last spawn is tried first. If it is busy, the whole pool is scanned
		// once for any inactive instance, wrapping at m_enemy_cnt.
		if (m_enemy_list[m_active_ix] != null &&
			!m_enemy_list[m_active_ix].gameObject.activeSelf){
			temp_enemy = m_enemy_list[m_active_ix];
		}
		else{
			for ( int counter = 0; counter < m_enemy_cnt; counter++ ){
				m_active_ix++;
				if (m_active_ix >= m_enemy_cnt) 
					m_active_ix = 0;
				if (m_enemy_list[m_active_ix] != null &&
					!m_enemy_list[m_active_ix].gameObject.activeSelf){
					temp_enemy = m_enemy_list[m_active_ix];
					break;
				}
			}
		}
		
		// if all enemies are spawned and m_enemy_cnt is smaller 
		if (temp_enemy == null && m_enemy_cnt < m_enemy_list.Length){
			GameObject _go = null;

			_go = (GameObject)UnityEngine.Object.Instantiate(m_enemy_prefab.gameObject, pos, rot);
			_go.SetActive( true );
			temp_enemy = (EnemyInfo)_go.GetComponent(typeof(EnemyInfo));
			m_enemy_list[m_enemy_cnt] = temp_enemy;
			temp_enemy.InternalInit();
			m_active_ix = m_enemy_cnt;
			m_enemy_cnt++;
		}
		
		if (temp_enemy){
			temp_enemy.transform.position = pos;
			temp_enemy.transform.rotation = rot;
			// The index given is the active count before AddEnemy, which is exactly the slot
			// AddEnemy fills. DeactivateEnemy relies on this match.
			temp_enemy.SetEnemyIx(EnemyManager.GetInstance().GetActiveEnemyCnt());
			// Step past the spawned unit so the next call checks the following slot first.
			m_active_ix++;
			if (m_active_ix >= m_enemy_cnt) m_active_ix = 0;
			EnemyManager.GetInstance().AddEnemy(temp_enemy);
			// Friendly units are pooled and registered like enemies but are left out of the spawn
			// stats.
			if (!System.Convert.ToBoolean(temp_enemy.IsFriend()))
				Stats.StatsEnemySpawned(m_enemy_type);
			return temp_enemy;
		}
		else
			return null;
	}
}

/*
	Summary :
	
	This class should contain all enemy units in arrays - per one prefab type 
	Instantition of enemy units from prefabs should happen only once when level is loading. 
	Only transform of units should be changed and only internal methods 
	shoud be called for saving performance. 
	
	Classes EnemyInfo is as deatached transform ( it can be turned off ) and we can 
	update position based on his state. 
	
	
	Notice :
	All objects are firefly objects - thats means we can disable or use only 
	components of interest. 
*/

[System.Serializable] public class EnemyManager : MonoBehaviour {
		
	public EnemyInfo enemy_prefab;
	public int enemy_cnt = 100;
	public eEnemyType enemy_type = eEnemyType.NONE;
	
	
	// important : enemies are all instanced only once when level is being loaded 
	EnemyArray[] m_enemy_arrays_list;
	int m_enemy_arrays_cnt;
	
	EnemyInfo[] m_active_enemy_array;		// all active enemies in level
	int m_active_enemy_cnt;
	
	[System.NonSerialized] public static bool s_creating_instances = false;
	
	// ------------------------------->
	/// static stuff
	[System.NonSerialized] public static int types_cnt = 100;
	[System.NonSerialized] public static EnemyManager s_instance = null;
	
	// here we are keeping clone of splineController enemy prefabs 
	// for instancing ( activating ) spline tank from map editor prefabs
	// -> should be destroyed after change !!!
	[System.NonSerialized] public static int s_enemy_mng_instances_cnt = 0;
	[System.NonSerialized] public static SplineControllerEx[] s_enemy_mng_instance_list = new SplineControllerEx[types_cnt];
	[System.NonSerialized] public static SplineControllerEx[] s_enemy_mng_prefab_list = new SplineControllerEx[types_cnt];
	/// <summary>
	/// With s_instance reset, the next GetInstance builds a fresh manager. s_creating_instances is
	/// cleared so that manager accepts pools again.
	/// </summary>
	public static void ClearStaticData(){
		s_instance = null;
		for (int x=0;x<types_cnt;x++){
			s_enemy_mng_instance_list[x] = null;
			s_enemy_mng_prefab_list[x] = null;
		}
		s_enemy_mng_instances_cnt = 0;
		s_creating_instances = false;
	}
	// <------------------------------

	public EnemyManager(){
	}
		
	//  call all class Init() functions
	void Start () {
		// From here on CreateEnemyArray ignores calls, so every pool must be registered before
		// this Start runs.
		s_creating_instances = true;
		
		for (int x=0;x<m_enemy_arrays_cnt;x++)	
			m_enemy_arrays_list[x].CreateEnemyInstances();
	}
	
	// - call from other units to get singleton instance
	public static EnemyManager GetInstance(){
		// Created on first use. InitArrays runs right after AddComponent and before Start, so the
		// arrays exist when Start walks them.
		if (!s_instance){
			GameObject _go = new GameObject("2__enemy_manager_inst");
			s_instance = (EnemyManager)_go.AddComponent(typeof(EnemyManager));
			s_instance.InitArrays();
		}
		return s_instance;
	}
	
	public virtual void InitArrays(){
		m_enemy_arrays_list = new EnemyArray[types_cnt];
		m_active_enemy_array = new EnemyInfo[100];
		m_active_enemy_cnt = 0;
	}
	
	public virtual void AddEnemy(EnemyInfo _enemy){
		m_active_enemy_array[m_active_enemy_cnt] = _enemy;
		m_active_enemy_cnt++;
	}
	
	public virtual int GetActiveEnemyCnt(){
		return m_active_enemy_cnt;
	}
	
	//  call from other units to create enemy with its type 
	public virtual void CreateEnemyArray(
		int _cnt, 
		EnemyInfo _enemy_prefab,
		eEnemyType _enemy_type
	){
		
		//if loading new map, not spawn new tanks
		if (s_creating_instances) return;
		
		
		if (m_enemy_arrays_cnt < types_cnt){
			EnemyArray _enemy = new EnemyArray();
			_enemy.Init(_cnt, _enemy_prefab, _enemy_type);
			m_enemy_arrays_list[m_enemy_arrays_cnt] = _enemy;
			m_enemy_arrays_cnt ++;
		}
		else{
			print("!!! More than " + types_cnt + " enemies types !!!");
		}
	}
		
	//  for dynamic spawning - spline tank is 
	// - not contained in any type array 
	// uppon registring spawned enemy memembers 
	// are already filled
	public virtual int SpawnDynamicEnemy(EnemyInfo _spawned_enemy){
		
		// Returns the slot, which the caller uses as its enemy index, or -1 when 100 are already
		// active.
		if (m_active_enemy_cnt < 100){
			m_active_enemy_array[m_active_enemy_cnt] = _spawned_enemy;
			m_active_enemy_cnt++;
			return m_active_enemy_cnt - 1;
		}
		else {
			return -1;
		}
	}
	
	// - called by enemy units to deactivate themselves
	public virtual void DeactivateEnemy(int enemy_ix){
		
		// Swap-remove keeps the array packed but does not keep order. For example, with 5 active
		// and index 1 removed, the enemy at 4 moves to 1, is told its new index, and the count
		// drops to 4.
		if (enemy_ix != m_active_enemy_cnt - 1){
			m_active_enemy_array[enemy_ix] = m_active_enemy_array[m_active_enemy_cnt - 1];
			m_active_enemy_array[enemy_ix].SetEnemyIx(enemy_ix);
		} 
		else {
			m_active_enemy_array[enemy_ix] = null;
		}
		
		
		m_active_enemy_cnt--;
		if (m_active_enemy_cnt < 0){
			print("FATAL ERROR : function DeactivateEnemy(enemy_ix : int) < 0");
			m_active_enemy_cnt = 0;
		}
	}
	
	// - normal switient method, but important !!!
	public virtual void LateUpdateInternalAll(){
		for (int counter = 0; counter < m_active_enemy_cnt; counter++ ){
			m_active_enemy_array[counter].LateUpdateInternal();
		}
	}
	
	/// all enemies have clone spline controleres for instancing 
	// from map editor prefabs 
	// PERFORMANCE ISSUE -> THIS FACTORY IS NOT OPTIMISED !!!
	public static SplineControllerEx CreatePrefabInstance(SplineControllerEx _instance){
		// The input is returned unchanged when it is null, already live in the scene, or already
		// bound to an EnemyInfo.
		if (!_instance) return _instance;
		if (_instance.gameObject.activeInHierarchy) return _instance;
		if (_instance.m_enemy_info) return _instance;
		// if instance is already contained in collection 
		for (int counter=0;counter<s_enemy_mng_instances_cnt;counter++){
			if (s_enemy_mng_prefab_list[counter] == _instance){
				if (s_enemy_mng_instance_list[counter]){
					return s_enemy_mng_instance_list[counter];
				}
			}
		}
		// another stupid check
		if (((EnemyInfo)_instance.transform.root.gameObject.
			GetComponent(typeof(EnemyInfo)))){
			// Only controllers under a root that has EnemyInfo are cloned. The whole root is
			// instantiated and the clone's controller is returned.
			GameObject _go = 
				(GameObject)GameObject.Instantiate(
				_instance.transform.root.gameObject);
			EnemyInfo _ene_info = 
				(EnemyInfo)_go.GetComponent(typeof(EnemyInfo));
			SplineControllerEx _spl_controller = _ene_info.m_spline_controller;
			// When all slots are taken the clone is still returned but not cached, so the next
			// call for the same source clones again.
			if (s_enemy_mng_instances_cnt < types_cnt){
				s_enemy_mng_instance_list[s_enemy_mng_instances_cnt] = _spl_controller;
				s_enemy_mng_prefab_list[s_enemy_mng_instances_cnt] = _instance;
				s_enemy_mng_instances_cnt ++;
			}
			return _spl_controller;
			
		}
		return _instance;
	}
	
	public virtual void Main(){}
}
