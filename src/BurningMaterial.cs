/*
 * Each frame, in the editor too, passes this object's position and fire_radius to the fire
 * properties of every listed material.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
[ExecuteInEditMode]
public class BurningMaterial : MonoBehaviour
{
 public float fire_radius;
 public Material[] burning_materials;
 public virtual void Update()
 {
  Vector4 vector = transform.position;
  for (int i = 0; i < Extensions.get_length((Array)burning_materials); i++)
  {
   burning_materials[i].SetFloat("_Fire_Offset", fire_radius);
   burning_materials[i].SetVector("_Fire_Center", vector);
  }
 }
 
 public virtual void Main()
 {}
}
