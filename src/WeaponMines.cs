/*
 * Drops a mine through mine_bullet_mng at cannon_transform each time the player has moved more
 * than emit_distance since the last drop.
 */
using UnityEngine;

[System.Serializable]
public class WeaponMines : MonoBehaviour
{
	public Transform cannon_transform;
	public BulletsManager mine_bullet_mng;
	public float emit_distance = 10;
	
	private Vector3   m_player_prev_rel_pos = Vector3.zero;
	
	public virtual void Start ()
	{
	}
	
	public virtual void OnEnable ()
	{
		InitWeapon();
	}
	
	public virtual void InitWeapon ()
	{
		m_player_prev_rel_pos = player_controller.s_player_pos;
	}
	
	public virtual void LateUpdate ()
	{
		if(Time.timeScale == 0)
			return;
		
		Vector3 new_pos = player_controller.s_player_pos;
		
		// Comparing squared lengths avoids a square root. Example: emit_distance 10 gives a
		// threshold of 100.
		if((new_pos - m_player_prev_rel_pos).sqrMagnitude > emit_distance*emit_distance)
		{
			mine_bullet_mng.EmitBullet(cannon_transform,cannon_transform.position,cannon_transform.rotation);
						
			// The reference point moves only when a mine is emitted.
			m_player_prev_rel_pos = new_pos;
		}
	}
} 
