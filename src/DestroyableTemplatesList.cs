/*
 * A Unity component holding only serialized data: destroyable template and shared lightmap arrays,
 * a tile root object, and tile settings with defaults.
 */
using UnityEngine;

[System.Serializable]
public class DestroyableTemplatesList : MonoBehaviour 
{
 	public DestroyableTemplateInfo[] destroyable_list;
	public DestroyableSharedLightmaps[] shared_lightmap_list;
	public GameObject tile_root;
	public float tile_distance_z = 500;
	public int tiles_cnt = 1;
	public bool tiles_static_batching;
}
