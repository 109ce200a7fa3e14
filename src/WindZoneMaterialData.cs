/*
 * Pairs the normal material with the one shown once destroyed.
 */
using UnityEngine;

[System.Serializable]
public class WindZoneMaterialData
{
	public Material normal_material;
	public Material destroyed_material;
}
