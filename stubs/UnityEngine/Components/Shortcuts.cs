// Stand-in for the engine's component shortcut properties on UnityEngine.Component and GameObject (engine not rebuilt): each is GetComponent of its type.
namespace UnityEngine
{
	public partial class Component
	{
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
	}

	public sealed partial class GameObject
	{
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
		public ParticleSystem particleSystem { get { return GetComponent(typeof(ParticleSystem)) as ParticleSystem; } }
	}
}
