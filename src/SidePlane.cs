/*
 * Drives an escort plane flying beside the player. Each frame, UpdateInternal either places it at
 * a caller-supplied position or copies an assigned animated transform. It then turns the plane to
 * match the player or a camera-corrected heading and moves its shadow along. Awake marks up to two
 * attached special weapons as side weapons and initializes them. Activating the plane enables
 * weapon 1 only, and deactivating turns both off; OnBombFire reaches either active weapon, bullet
 * tuning only weapon 1. Damage plays the explosion and hides the plane.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SidePlane : MonoBehaviour
{
	public ExplosionBase m_explosion;

	public Transform plane_model;

	public Transform shadow;

	public PlayerSpecialWeapon weapon_1;

	public PlayerSpecialWeapon weapon_2;

	private weapons m_active_weapons;

	private Transform m_transform;

	private Transform m_animated_trans;

	/// <summary>
	/// Static scratch value shared by all side planes, read only right after being set.
	/// </summary>
	[NonSerialized]
	private static Vector3 s_shadow_pos;

	public SidePlane()
	{
	}

	public void Awake()
	{
		m_active_weapons = (weapons)gameObject.GetComponent(typeof(weapons));
		m_transform = transform;
		// Replaces the prefab reference with the instance returned by
		// ExplosionBase.CreatePrefabInstance, which OnDamage later triggers.
		m_explosion = ExplosionBase.CreatePrefabInstance(m_explosion);
		if ((bool)weapon_1)
		{
			weapon_1.SetSideWeapon(_is_side_weapon: true);
			weapon_1.InitWeapon();
		}
		if ((bool)weapon_2)
		{
			weapon_2.SetSideWeapon(_is_side_weapon: true);
			weapon_2.InitWeapon();
		}
	}

	public void UpdateInternal(Vector3 side_pos)
	{
		// An assigned animated transform overrides everything: position and rotation are copied
		// from it, and the model's local tilt is cleared.
		if ((bool)m_animated_trans)
		{
			m_transform.position = m_animated_trans.position;
			m_transform.rotation = m_animated_trans.rotation;
			if ((bool)plane_model)
			{
				plane_model.localRotation = Quaternion.identity;
			}
		}
		else
		{
			m_transform.position = side_pos;
			float num = 0f;
			// The correction applies only with perspective correction on, outside the main-menu
			// preview, and for the Spitfire or P40 Tiger Shark models.
			bool flag = player_controller.s_perspective_correction;
			if (flag)
			{
				flag = !PlayerSpecialWeapon.s_main_menu_preview;
			}
			if (flag)
			{
				if (player_controller.s_instance.GetActivePlaneModel().plane_type != PlayerPlaneType.PPT_SPITFIRE)
				{
					flag = player_controller.s_instance.GetActivePlaneModel().plane_type == PlayerPlaneType.PPT_P40_TIGER_SHARK;
				}
			}
			if (flag)
			{
				// Turns the horizontal viewport offset into a yaw, since x is 0.5 at screen
				// centre. With x at 0.75, fieldOfView at 60 and a 16:9 screen, the offset is 0.25
				// * 60 * 1.78, about 26.7 degrees.
				num = (camera_movement.s_camera.WorldToViewportPoint(side_pos).x - 0.5f) * camera_movement.s_camera.fieldOfView * (float)Screen.width / (float)Screen.height;
				// cos(asin(|forward.y|)) is the length of the forward vector's horizontal part, so
				// a camera pitched 30 degrees down keeps about 0.87 of the offset.
				num *= Mathf.Cos(Mathf.Asin(Mathf.Abs(camera_movement.s_camera_transform.forward.y)));
				// Adds the camera's own yaw so the result is a world heading.
				num += camera_movement.s_camera_transform.eulerAngles.y;
				m_transform.eulerAngles = new Vector3(0f, num, 0f);
			}
			else
			{
				// Without correction, the plane copies the rotation of the player found through
				// player_controller.GetPlayer.
				m_transform.rotation = player_controller.GetPlayer(m_transform).GetPlayerTransform().rotation;
			}
			if ((bool)plane_model)
			{
				// The model takes the player's model rotation, including banking; with correction,
				// only its yaw is replaced by the computed heading.
				plane_model.rotation = player_controller.GetPlayer(m_transform).GetPlaneModelTransform().rotation;
				if (flag)
				{
					Vector3 eulerAngles = plane_model.eulerAngles;
					eulerAngles.y = num;
					plane_model.eulerAngles = eulerAngles;
				}
			}
		}
		// The shadow follows at the player's shadow offset only while its object is active, which
		// ActivateSidePlane ties to graphic quality.
		if ((bool)shadow && shadow.gameObject.active)
		{
			s_shadow_pos = m_transform.position + player_controller.s_instance.shadow_offset;
			shadow.position = s_shadow_pos;
		}
	}

	/// <summary>
	/// Rotation from the caller is ignored while an animated transform is assigned.
	/// </summary>
	public void UpdateRot(Quaternion _side_rot)
	{
		if (!(bool)m_animated_trans)
		{
			m_transform.rotation = _side_rot;
		}
	}

	/// <summary>
	/// Activation snaps the plane to the player's rotation and levels the model before the weapons
	/// are switched.
	/// </summary>
	public void ActivateSidePlane(bool _activate)
	{
		gameObject.SetActive(_activate);
		if (_activate)
		{
			m_transform.rotation = player_controller.GetPlayer(m_transform).GetPlayerTransform().rotation;
			if ((bool)plane_model)
			{
				plane_model.rotation = Quaternion.identity;
			}
			if ((bool)shadow)
			{
				// The shadow is enabled only when gui_settings.s_graphic_quality is above zero.
				shadow.gameObject.SetActive(gui_settings.s_graphic_quality > 0);
			}
		}
		if (_activate)
		{
			// Weapon 1 is turned on and weapon 2 off, so a fresh activation starts with only the
			// first weapon.
			ActivateWeapon1(_activate);
			ActivateWeapon2(_activate: false);
		}
		else
		{
			DeactivateWeapons();
		}
	}

	public void ActivateWeapon1(bool _activate)
	{
		if ((bool)weapon_1)
		{
			PlayerSpecialWeapon playerSpecialWeapon = weapon_1;
			bool activate = _activate;
			// A request to activate becomes a request to deactivate when the side plane's own
			// object is inactive.
			if (_activate)
			{
				activate = gameObject.active;
			}
			playerSpecialWeapon.ActivateWeapon(activate);
		}
	}

	public void ActivateWeapon2(bool _activate)
	{
		if ((bool)weapon_2)
		{
			PlayerSpecialWeapon playerSpecialWeapon = weapon_2;
			bool activate = _activate;
			if (_activate)
			{
				activate = gameObject.active;
			}
			playerSpecialWeapon.ActivateWeapon(activate);
		}
	}

	public void DeactivateWeapons()
	{
		if ((bool)weapon_1)
		{
			weapon_1.ActivateWeapon(_activate: false);
		}
		if ((bool)weapon_2)
		{
			weapon_2.ActivateWeapon(_activate: false);
		}
	}

	/// <summary>
	/// Each active weapon's OnSecondaryFire coroutine runs on this component, so it stops if this
	/// object is deactivated.
	/// </summary>
	public void OnBombFire()
	{
		if ((bool)weapon_1 && weapon_1.gameObject.active)
		{
			StartCoroutine_Auto(weapon_1.OnSecondaryFire());
		}
		if ((bool)weapon_2 && weapon_2.gameObject.active)
		{
			StartCoroutine_Auto(weapon_2.OnSecondaryFire());
		}
	}

	/// <summary>
	/// Only weapon 1 receives the speed ratio, and only while its object is active.
	/// </summary>
	public void SetBulletsSpeedRatio(float _bullets_speed_ratio)
	{
		if ((bool)weapon_1 && weapon_1.gameObject.active)
		{
			weapon_1.SetBulletsSpeedRatio(_bullets_speed_ratio);
		}
	}

	public void SetBulletsFirerateRatio(float _bullets_firerate_ratio)
	{
		if ((bool)weapon_1 && weapon_1.gameObject.active)
		{
			weapon_1.SetBulletsFirerateRatio(_bullets_firerate_ratio);
		}
	}

	public void SetShootDelay(float _shoot_delay)
	{
	}

	/// <summary>
	/// Any call, whatever the damage value, plays the explosion at the current position and then
	/// deactivates the plane.
	/// </summary>
	public void OnDamage(float damage)
	{
		if ((bool)m_explosion)
		{
			m_explosion.OnExplosion(m_transform.position);
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Passing null returns the plane to following side_pos and the player's rotation.
	/// </summary>
	public void SetAnimatedTransform(Transform _animated_transform)
	{
		m_animated_trans = _animated_transform;
	}

	public new void Main()
	{
	}
}
