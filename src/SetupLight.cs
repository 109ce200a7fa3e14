/*
 * Publishes this light's reversed forward direction, optionally in target's local space, as the
 * global shader vector _DotLightDirection, also in edit mode.
 */
using System;
using UnityEngine;
[Serializable]

[ExecuteInEditMode]
public class SetupLight : MonoBehaviour  {
	public  Transform  target = null;

	//-----------------------------
	public virtual void  Update (){

		Vector3  temp_dir = -transform.forward;

		if(target)
			temp_dir = target.InverseTransformDirection(temp_dir);

		// Maps each component from -1..1 to 0..1, so (0,1,0) gives (0.5,1,0.5).
		Shader.SetGlobalVector("_DotLightDirection", new Vector4(temp_dir.x*0.5f+0.5f, temp_dir.y*0.5f+0.5f, temp_dir.z*0.5f+0.5f, 0 ));
	}

	//------------------------------
	public virtual void  Main (){}
}
