/*
 * On an event, activates and plays particle objects, each at its own delay from the trigger. Every
 * entry runs in its own coroutine that uses a legacy ParticleEmitter if one exists, otherwise a
 * ParticleSystem. It stops emission after the entry's duration and deactivates the object once no
 * particles are left.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventParticles : EventBase 
{
	public EventParticlesInfo[] particles;

	[System.Serializable]
	public class EventParticlesInfo
	{
		public GameObject particle_go;
		public float delay;
		public float duration;
	}

	// EVENT TRIGGER
	public override void OnRunEvent()
	{
		if(!enabled)
			return;
		
		if(particles.Length != 0)
			StartCoroutine(PlayAllParticlesDelayedCR());
	}
	
	public virtual IEnumerator PlayAllParticlesDelayedCR()
	{
		int n_models = particles.Length;
		float delta_time = 0;
		for(int i = 0; i<n_models; ++i)
		{
			// Delays are absolute, so only the gap to the previous entry is waited; delays 1 and 4
			// wait 1 s, then 3 s.
			delta_time = particles[i].delay - ((i == 0) ? 0 : particles[i-1].delay);
			if(delta_time > 0)
				yield return new WaitForSeconds(delta_time);
			
			// Each entry starts a separate coroutine, so its duration and cleanup overlap with
			// later entries instead of holding them back.
			StartCoroutine(PlayParticlesCR(particles[i]));
		}
	}
	
	public virtual IEnumerator PlayParticlesCR(EventParticlesInfo _particles_info)
	{
		// An entry without an object ends here and has no effect.
		if(!_particles_info.particle_go)
			yield break;
		
		_particles_info.particle_go.SetActive(true);		
		ParticleEmitter particle_emitter = _particles_info.particle_go.particleEmitter;
		if(particle_emitter)
		{
			particle_emitter.ClearParticles();
			particle_emitter.emit = true;
			// With no positive duration, emission is never switched off, so the object is only
			// deactivated if its particle count falls to zero anyway.
			if(_particles_info.duration > 0)
			{
				yield return new WaitForSeconds(_particles_info.duration);
				particle_emitter.emit = false;
			}
			else
				yield return null;
			// Waiting for the particle count to reach zero lets live particles finish before the
			// object is switched off.
			while(particle_emitter.particleCount != 0)
				yield return null;
			
			_particles_info.particle_go.SetActive(false);
		}
		else
		{
			// If the object has neither particle component, it is left active and nothing else
			// happens.
			ParticleSystem particle_system = _particles_info.particle_go.particleSystem;
			if(particle_system)
			{
				particle_system.Clear();
				particle_system.enableEmission = true;
				if(_particles_info.duration > 0)
				{
					yield return new WaitForSeconds(_particles_info.duration);
					particle_system.enableEmission = false;
				}
				else
					yield return null;

				while(particle_system.particleCount != 0)
					yield return null;
				
				_particles_info.particle_go.SetActive(false);
			}
		}
	}

}
