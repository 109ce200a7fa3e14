using UnityEngine;

[System.Serializable]
public class TexturePreload : MonoBehaviour
{
	private int m_frame_cnt = 0;
	
	public virtual void Update()
	{
		// Frames without a camera transform return early and do not count toward deactivation.
		if (!camera_movement.s_camera_transform) // Level is being exited...
			return; // and dirty bug causing warnings is avoided here...
		
		// The object is kept 65 units ahead of the camera along z.
		float z = camera_movement.s_camera_transform.position.z + 65;
		Vector3 pos = gameObject.transform.position;
		pos.z = z;
		gameObject.transform.position = pos;

		++m_frame_cnt;
		// The counter reaches 6 on the sixth counted frame, which disables this object and all its
		// children.
		if (m_frame_cnt > 5)
			gameObject.SetActiveRecursively(false);
	}
}
