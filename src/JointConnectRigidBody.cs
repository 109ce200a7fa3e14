/*
 * Aligns a rigidbody and a joint transform one frame after start, copying position and rotation in
 * the direction that rigidbody_to_joint picks, then activates the joint's object.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class JointConnectRigidBody : MonoBehaviour {
	public Rigidbody connect_rigidbody;
	public Transform joint_transform;
	public bool rigidbody_to_joint;

	public virtual System.Collections.IEnumerator Start() {
		// Nothing happens without joint_transform; when it is set, connect_rigidbody must be set
		// too.
		if (joint_transform) {
			yield return null;
			if (rigidbody_to_joint) {
				connect_rigidbody.transform.position = joint_transform.position;
				connect_rigidbody.transform.rotation = joint_transform.rotation;
			} else {
				joint_transform.position = connect_rigidbody.transform.position;
				joint_transform.rotation = connect_rigidbody.transform.rotation;
			}
			joint_transform.gameObject.SetActive(true);
		}
	}
}
