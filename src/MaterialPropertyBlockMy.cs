/*
 * Caches the transform and creates a MaterialPropertyBlock in Start; Update does nothing, and
 * radius, intensity, material and test_val are not read here.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class MaterialPropertyBlockMy : MonoBehaviour {
	public	float		radius				= 10.0f;
	public	float		intensity			= 1.0f;
	
	public	Material	material			= null;
	public	float		test_val			= 0.5f;

	private	Transform	m_transform;

	private MaterialPropertyBlock materialProperty;
	
	public virtual void Start()	{ 
		m_transform			= transform;
		
		materialProperty	= new MaterialPropertyBlock();
	}
	
	public virtual void Update () {
	}
}
