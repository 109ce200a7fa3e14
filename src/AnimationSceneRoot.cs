/*
 * Prepares a level scene when its root object wakes. It publishes the scene root in a static field
 * and writes per-vertex wind data into the normals of each listed tree mesh. It then merges the
 * listed objects into a static batch under the scene root, and records in globals how many objects
 * were batched and how long the whole Awake took. ClearStaticData resets the shared statics, and
 * CalculateTreeWindVertexColors can also be called on its own with an extra Y rotation.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class AnimationSceneRoot : MonoBehaviour
{
	public Transform scene_root;
	public bool delete_deactivated_objects;
	public GameObject[] static_batching_objects;
	public GameObject[] trees_objects;
	[NonSerialized]
	public static Transform s_scene_root;
	
	/// <summary>
	/// Resets the statics that Awake fills, so a later scene starts from a null root and a zero
	/// count.
	/// </summary>
	public static void ClearStaticData()
	{
		s_scene_root = null;
		globals.s_level_static_batching_count = 0;
	}
	
	public virtual void Awake()
	{
		s_scene_root = scene_root;
		// Holds the start timestamp here until the end of Awake turns it into an elapsed duration.
		globals.s_level_static_batching_time = Time.realtimeSinceStartup;
		if (!RuntimeServices.EqualityOperator(trees_objects, null) && scene_root != null)
		{
			for (var i = 0; i < UnityScript.Lang.Extensions.get_length(trees_objects); i++)
			{
				CalculateTreeWindVertexColors(trees_objects[i], 0);
			}
		}
		globals.s_level_static_batching_count = 0;
		if (!RuntimeServices.EqualityOperator(static_batching_objects, null) && UnityScript.Lang.Extensions.get_length(static_batching_objects) != 0 && scene_root != null)
		{
			globals.s_level_static_batching_count = UnityScript.Lang.Extensions.get_length(static_batching_objects);
			StaticBatchingUtility.Combine(static_batching_objects, scene_root.gameObject);
			Resources.UnloadUnusedAssets();
		}
		globals.s_level_static_batching_time = Time.realtimeSinceStartup - globals.s_level_static_batching_time;
	}
	
	/// <summary>
	/// Writes wind data into the shared mesh's normals, so every object using that mesh sees it. y
	/// holds a 0..1 height weight taken from the vertex's world-space height. x and z hold a
	/// horizontal vector toward the object's origin, scaled by 0.1 and capped at length 1. The
	/// result is turned back into local space with the inverse matrix.
	/// </summary>
	public static void CalculateTreeWindVertexColors(GameObject gobj, float _scene_euler_rot_y)
	{
		var mesh_filter = gobj.GetComponent(typeof(MeshFilter)) as MeshFilter;
		if (mesh_filter != null && mesh_filter.sharedMesh != null)
		{
			var mesh = mesh_filter.sharedMesh;
			var vertices = mesh.vertices;
			var vertex_count = vertices.Length;
			if (vertex_count != 0)
			{
				var normals = mesh.normals;
				if (normals.Length != vertex_count)
				{
					// A mesh without a matching normals array gets a fresh zero array, which the
					// loop below fully overwrites.
					normals = new Vector3[vertex_count];
				}
				var mtx = gobj.transform.localToWorldMatrix;
				if (_scene_euler_rot_y != 0)
				{
					// Rotates about the world origin around Y after the object's own transform;
					// Awake passes 0 and so skips this.
					mtx = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.Euler(0, _scene_euler_rot_y, 0), Vector3.@one) * mtx;
				}
				var min_y = 100000.0f;
				var max_y = -100000.0f;
				for (var i = 0; i < vertex_count; i++)
				{
					var pos = mtx.MultiplyPoint(vertices[i]);
					if (!(pos.y >= min_y))
					{
						min_y = pos.y;
					}
					if (!(pos.y <= max_y))
					{
						max_y = pos.y;
					}
				}
				// Lowering min_y by one keeps the lowest vertex above zero weight and the divisor
				// non-zero. Heights 0 to 4 give min_y -1, so the bottom vertex gets 0.2 and the
				// top gets 1. A flat mesh gives a divisor of 1.
				min_y--;
				for (var i = 0; i < vertex_count; i++)
				{
					var pos = mtx.MultiplyPoint(vertices[i]);
					var w = Mathf.Clamp01((pos.y - min_y) / (max_y - min_y));
					var dir = mtx.MultiplyPoint(new Vector3(0, 0, 0)) - pos;
					dir.y = 0;
					// A vertex 5 units from the pivot gives length 0.5; beyond 10 units the vector
					// is normalized to length 1.
					dir *= 0.1f;
					if (!(dir.magnitude <= 1f))
					{
						dir.Normalize();
					}
					normals[i] = mtx.inverse.MultiplyVector(new Vector3(dir.x, w, dir.z));
				}
				mesh.normals = normals;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
