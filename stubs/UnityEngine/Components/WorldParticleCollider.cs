// Stand-in for UnityEngine.WorldParticleCollider (engine not rebuilt; the particles of the emitter beside it are cast along each frame's flight against the colliders of its layers; no bounce).
namespace UnityEngine
{
	// The legacy particle collider: a particle that meets a collider of collidesWith on its way
	// loses collisionEnergyLoss of its energy (at zero it dies), and with sendCollisionMessage
	// this object hears OnParticleCollision(the collider's object) and the collider's object
	// OnParticleCollision(this object).
	public class WorldParticleCollider : Component
	{
		public LayerMask collidesWith { get; set; } = -1;
		public bool sendCollisionMessage { get; set; }
		public float collisionEnergyLoss { get; set; }

		void LateUpdate()
		{
			ParticleEmitter emitter = GetComponent<ParticleEmitter>();
			float dt = Time.deltaTime;
			if (!emitter || !emitter.enabled || dt == 0f || emitter.particleCount == 0)
				return;
			Particle[] particles = emitter.particles;
			bool changed = false;
			for (int i = 0; i < particles.Length; i++)
			{
				Vector3 step = particles[i].velocity * dt;
				RaycastHit hit;
				if (step.sqrMagnitude == 0f || !Physics.Raycast(particles[i].position, step.normalized, out hit, step.magnitude, collidesWith))
					continue;
				particles[i].energy -= collisionEnergyLoss;
				changed = true;
				if (sendCollisionMessage)
				{
					GameObject other = hit.collider.gameObject;
					gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
					other.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (changed)
				emitter.particles = particles;
		}
	}
}
