/*
 * Empty component with only an empty Main method; it holds no billing logic.
 */
using System;
using UnityEngine;

[Serializable]
public class BillingCarrierChinaMM : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
