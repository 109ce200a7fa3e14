/*
 * Holds the scene's explosion sets, hit effects and falling-plane sounds behind a static instance
 * that GetExplosionSet finds lazily on the weapons object from GlobalPlayerData.
 * InitExplosionSetList must run before any set is looked up, since it builds the table indexed by
 * explosion set type. Falling-plane sounds act as a small pool: each slot is claimed by a sender
 * GameObject and freed when that same sender stops it or static data is cleared.
 */
using UnityEngine;

[System.Serializable] public class FallingPlaneSoundInfo{
	public AudioSource audio_source;
	public GameObject sender;
}


// no ref of explosion prefabs - not prfab itsef
[System.Serializable] public class ExplosionSetList : MonoBehaviour{

	public ExplosionSet explosion_set_plane;
	public ExplosionSet explosion_set_tank;
	public ExplosionSet explosion_set_factory;
	public ExplosionSet explosion_set_freezer;

	public AudioSource falling_sound_plane;
	public FallingPlaneSoundInfo[] falling_plane_sounds;
	public GameObject falling_plane_particle;
	public GameObject falling_part_particle;
	
	
	// --- for enemy units collision
	public AudioSource[] hit_sounds;
	public ParticleEmitter hit_particle;
	// ---
	
	ExplosionSet[] m_explosion_set_list;
	int m_hit_sound_ix = 0;
	Transform m_hit_particle_transform = null;
	
	[System.NonSerialized] public static AudioSource s_hit_audio_source;
	[System.NonSerialized] public static AudioSource s_falling_plane_audio_source;
	// ---------
	
	[System.NonSerialized] public static ExplosionSetList s_instance;
	
	public ExplosionSetList( ){ }
	
	
	static ExplosionSetList(){
		
	}
	
	// --- ghost objects aviod clear static data 
	public static void ClearStaticData(){
		if (s_instance != null)
			s_instance.ClearStaticDataInternal();
	}
	
	void  ClearStaticDataInternal(){
		for (int x=0; x<falling_plane_sounds.Length; x++){
			falling_plane_sounds[x].sender = null;			
		}
	}
	// ---
	
	// all references should be filled!
	public virtual void  InitExplosionSetList(){
		s_instance = this;
		// Slot 0 stays null, so a type whose int value is 0 yields no set; the four sets take
		// slots 1 to 4.
		m_explosion_set_list = new ExplosionSet[5];
		m_explosion_set_list[0] = null;
		m_explosion_set_list[1] = explosion_set_plane;
		m_explosion_set_list[2] = explosion_set_tank;
		m_explosion_set_list[3] = explosion_set_factory;
		m_explosion_set_list[4] = explosion_set_freezer;
		m_hit_particle_transform = hit_particle?hit_particle.transform:null;
		// On standalone builds the hit particle's renderer has its particle size capped.
		if (PlatformUtils.IsStandalone( ) && hit_particle){
			ParticleRenderer r = hit_particle.GetComponent("ParticleRenderer") as ParticleRenderer;
			if (r) r.maxParticleSize = 0.035f;
		}
	}
	
	public static ExplosionSet GetExplosionSet( eExplosionSetType _explosion_set_type ){
		if (!s_instance) {
			GameObject _safe_weps_go = GlobalPlayerData.GetSafeWeaponsInstance();
			if (_safe_weps_go) {
				s_instance = (ExplosionSetList)_safe_weps_go.GetComponent(typeof(ExplosionSetList));
				s_instance.InitExplosionSetList( );
			} else return null;
		}
		// The type's int value must lie from 0 to 4, the range of the table built in
		// InitExplosionSetList.
		return s_instance.m_explosion_set_list[(int)_explosion_set_type];
	}
	
	// ---- for creating effects from enemy units!!
	public virtual void PlayHitSound(){
		// Skips all work while the listener is muted.
		if (AudioListener.volume == 0) return;
		// emtpty hit sounds sometimes
		if( hit_sounds.Length == 0 )
			return;
		// Round-robin over hit_sounds: with three sources the order is 0, 1, 2, 0; stopping first
		// restarts a source that is still playing.
		s_hit_audio_source = hit_sounds[m_hit_sound_ix];
		s_hit_audio_source.Stop();
		s_hit_audio_source.pitch = Random.Range(0.97f,1.03f);
		s_hit_audio_source.Play();
		m_hit_sound_ix ++;
		if (m_hit_sound_ix >= hit_sounds.Length) m_hit_sound_ix = 0;
	}
		
	// --- no lookAt n this particles
	public virtual void PlayHitParticle( Transform _transform ){
		if (!hit_particle) return;
		// fake settings for hit particle
		m_hit_particle_transform.position = _transform.position + new Vector3(Random.Range(-4,4),5.0f,Random.Range(-4,4));
		hit_particle.Emit( 1 );
	}
	
	public virtual void PlayFallingPlaneSound( GameObject _sender ){
		if (AudioListener.volume == 0) return;
		for (int x=0;x<falling_plane_sounds.Length;x++){
			// Claims the first slot with no sender; when every slot is taken, no sound plays.
			if (!falling_plane_sounds[x].sender){
				falling_plane_sounds[x].sender = _sender;
				s_falling_plane_audio_source = falling_plane_sounds[x].audio_source;
				s_falling_plane_audio_source.Stop();
				s_falling_plane_audio_source.pitch = Random.Range(0.8f,1.3f);
				s_falling_plane_audio_source.Play();
				break;
			}
		}
	}
	
	public virtual void StopFallingPlaneSound( GameObject _sender ){
		for (int x=0;x<falling_plane_sounds.Length;x++){
			// Frees only the first slot owned by this sender, making it available to
			// PlayFallingPlaneSound again.
			if (falling_plane_sounds[x].sender == _sender){
				falling_plane_sounds[x].audio_source.Stop();
				falling_plane_sounds[x].sender = null;
				break;
			}
		}
	}
	
	public virtual void Main(){}
}
