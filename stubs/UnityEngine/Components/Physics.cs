// Stand-in for UnityEngine.Physics and RaycastHit (engine not rebuilt; queries and trigger messages use the enabled colliders of active objects: rays meet the shapes, overlaps and triggers use their bounds; nothing collides).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		Collider m_collider;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_collider ? m_collider.attachedRigidbody : null; } }

		// The rigidbody's transform when the collider has one, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body ? body.transform : m_collider ? m_collider.transform : null;
			}
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		// The nearest hit within distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(ray, distance, layerMask);
			hitInfo = hits.Count != 0 ? hits[0] : new RaycastHit();
			return hits.Count != 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			// Cast gives the hits sorted nearest first, unlike Unity, whose RaycastAll returns
			// them in no set order.
			return Cast(ray, distance, layerMask).ToArray();
		}

		// The colliders whose bounds reach into the sphere (the engine also tests bounds here).
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.bounds.SqrDistance(position) <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		static readonly List<KeyValuePair<Collider, Collider>> s_touching = new List<KeyValuePair<Collider, Collider>>();
		static float s_last_trigger_step = -1f;

		internal static void ResetState()
		{
			s_touching.Clear();
			s_last_trigger_step = -1f;
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		// Trigger messages, once a fixed step (the first collider's FixedUpdate runs it): two
		// colliders whose bounds overlap, one a trigger and one with a rigidbody, hear
		// OnTriggerEnter(other) on their objects (and their rigidbody's), then OnTriggerStay each
		// step, and OnTriggerExit when they part.
		internal static void StepTriggers()
		{
			if (Time.time == s_last_trigger_step)
				return;
			s_last_trigger_step = Time.time;
			List<Collider> all = new List<Collider>(Colliders(AllLayers));
			Bounds[] bounds = new Bounds[all.Count];
			Rigidbody[] bodies = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				bounds[i] = all[i].bounds;
				bodies[i] = all[i].attachedRigidbody;
			}
			List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int k = i + 1; k < all.Count; k++)
				{
					if (!all[i].isTrigger && !all[k].isTrigger)
						continue;
					if (!bodies[i] && !bodies[k] || bodies[i] && bodies[i] == bodies[k])
						continue;
					if (Overlap(bounds[i], bounds[k]))
						now.Add(new KeyValuePair<Collider, Collider>(all[i], all[k]));
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now)
			{
				string message = s_touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				SendTrigger(pair.Key, pair.Value, message);
				SendTrigger(pair.Value, pair.Key, message);
			}
			foreach (KeyValuePair<Collider, Collider> pair in s_touching)
			{
				if (!now.Contains(pair))
				{
					SendTrigger(pair.Key, pair.Value, "OnTriggerExit");
					SendTrigger(pair.Value, pair.Key, "OnTriggerExit");
				}
			}
			s_touching.Clear();
			s_touching.AddRange(now);
		}

		static void SendTrigger(Collider to, Collider other, string message)
		{
			if (!to || !other || !to.enabled || !to.gameObject.activeInHierarchy)
				return;
			to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = to.attachedRigidbody;
			if (body && body.gameObject != to.gameObject)
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		static List<RaycastHit> Cast(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (ray.direction.sqrMagnitude == 0f)
				return hits;
			foreach (Collider c in Colliders(layerMask))
			{
				RaycastHit hit;
				if (c.Raycast(ray, out hit, distance))
					hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
					yield return c;
			}
		}
	}
}
