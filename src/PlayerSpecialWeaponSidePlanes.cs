using System;
using UnityEngine;
using VelvoNia.Wrappers;

/// <summary>
/// The wingmen: two SidePlane escorts that fly beside the player (PlayerPlaneModel places them each
/// frame) and fire their own weapons along with the player's main and secondary weapons. They are
/// there once the weapon is owned (upgrade 0 or more), in one of two formations that the shop
/// offers: formation 0 flies abreast, formation 1 stays formation_1_offset_z behind. A side plane
/// that is shot down is gone until the side planes are activated again.
/// </summary>
[Serializable]
public class PlayerSpecialWeaponSidePlanes : PlayerSpecialWeapon
{
	public SidePlane side_plane_left;
	public SidePlane side_plane_right;
	public UISprite[] formation_ui_sprites;
	public float formation_1_offset_z = -10.0f;

	private int m_formation;
	private bool m_active;
	private bool m_left_alive;
	private bool m_right_alive;

	public PlayerSpecialWeaponSidePlanes()
	{
		slot_type = eWeaponSlotType.WST_SIDE_PLANES;
		exclusive = false;
	}

	public override void Awake()
	{
		// The levels are optional: without them the side planes only come and go.
		if (upgrade_info == null)
			upgrade_info = new PlayerWeaponUpgradeInfo[0];
		base.Awake();
	}

	public override void InitWeapon()
	{
		base.InitWeapon();
		if (upgrade_info != null)
		{
			for (int i = 0; i < upgrade_info.Length; i++)
			{
				if (upgrade_info[i])
					upgrade_info[i].InitUpgrade();
			}
		}
	}

	public override void ActivateWeapon()
	{
		// GetUpgradeInfo settles the event's level first. Not owned, or taken away by the event
		// being played:
		GetUpgradeInfo();
		if (GetUpgradeEventHack() < 0)
		{
			DeactivateWeapon();
			return;
		}
		base.ActivateWeapon();
		UpdateWeaponByUpgrade();
		m_active = true;
		m_left_alive = ActivateSidePlane(side_plane_left);
		m_right_alive = ActivateSidePlane(side_plane_right);
		SetPlayerUpgrade(GetUpgradeEventHack());
	}

	private bool ActivateSidePlane(SidePlane _side_plane)
	{
		if (!_side_plane)
			return false;
		_side_plane.ActivateSidePlane(true);
		NotifySideWeapons(_side_plane, true);
		return true;
	}

	public override void DeactivateWeapon()
	{
		base.DeactivateWeapon();
		m_active = false;
		m_left_alive = false;
		m_right_alive = false;
		if (side_plane_left)
			side_plane_left.ActivateSidePlane(false);
		if (side_plane_right)
			side_plane_right.ActivateSidePlane(false);
		if (upgrade_info != null)
		{
			for (int i = 0; i < upgrade_info.Length; i++)
			{
				if (upgrade_info[i])
					upgrade_info[i].DeactivateUpgrade();
			}
		}
		SetPlayerUpgrade(-1);
	}

	/// <summary>
	/// The side planes' bombs ask the player for this level.
	/// </summary>
	private void SetPlayerUpgrade(int _upgrade)
	{
		player_controller player = player_controller.GetPlayer(transform);
		if (player)
			player.weapon_upgrade_side_planes = _upgrade;
	}

	public override void UpdateWeaponByUpgrade()
	{
		if (upgrade_info == null)
			return;
		for (int i = 0; i < upgrade_info.Length; i++)
		{
			if (upgrade_info[i])
				upgrade_info[i].DeactivateUpgrade();
		}
		PlayerWeaponUpgradeInfo current_upgrade_info = GetUpgradeInfo();
		if (current_upgrade_info)
			current_upgrade_info.ActivateUpgrade();
	}

	public virtual void ActivateSideWeapon1(bool _activate)
	{
		if (side_plane_left && m_left_alive)
			side_plane_left.ActivateWeapon1(_activate);
		if (side_plane_right && m_right_alive)
			side_plane_right.ActivateWeapon1(_activate);
	}

	public virtual void ActivateSideWeapon2(bool _activate)
	{
		if (side_plane_left && m_left_alive)
			side_plane_left.ActivateWeapon2(_activate);
		if (side_plane_right && m_right_alive)
			side_plane_right.ActivateWeapon2(_activate);
	}

	public virtual void DeactivateSideWeapons()
	{
		if (side_plane_left)
			side_plane_left.DeactivateWeapons();
		if (side_plane_right)
			side_plane_right.DeactivateWeapons();
	}

	/// <summary>
	/// Positions abreast of the player; formation 1 pulls both back along the flight.
	/// </summary>
	public virtual void UpdateSidePlanesPos(Vector3 _side_plane_left_pos, Vector3 _side_plane_right_pos)
	{
		if (!m_active)
			return;
		CheckSidePlanesDestroyed();
		Vector3 back = Vector3.zero;
		if (GetSidePlanesFormation() == 1)
		{
			Vector3 fwd = player_controller.GetPlayer(transform).GetPlayerTransform().forward;
			fwd.y = 0;
			back = fwd.normalized * formation_1_offset_z;
		}
		if (m_left_alive)
			side_plane_left.UpdateInternal(_side_plane_left_pos + back);
		if (m_right_alive)
			side_plane_right.UpdateInternal(_side_plane_right_pos + back);
	}

	public virtual void UpdateSidePlanesRot(Quaternion _side_plane_left_rot, Quaternion _side_plane_right_rot)
	{
		if (!m_active)
			return;
		if (m_left_alive)
			side_plane_left.UpdateRot(_side_plane_left_rot);
		if (m_right_alive)
			side_plane_right.UpdateRot(_side_plane_right_rot);
	}

	public virtual void SetSidePlanesAnimatedTransform(Transform _animated_transform, bool _left_side)
	{
		SidePlane side_plane = _left_side ? side_plane_left : side_plane_right;
		if (side_plane)
			side_plane.SetAnimatedTransform(_animated_transform);
	}

	/// <summary>
	/// A side plane hides itself when it is hit (SidePlane.OnDamage); its weapons hear of it here.
	/// </summary>
	private void CheckSidePlanesDestroyed()
	{
		if (m_left_alive && !side_plane_left.gameObject.activeSelf)
		{
			m_left_alive = false;
			NotifySideWeapons(side_plane_left, false);
		}
		if (m_right_alive && !side_plane_right.gameObject.activeSelf)
		{
			m_right_alive = false;
			NotifySideWeapons(side_plane_right, false);
		}
	}

	private static void NotifySideWeapons(SidePlane _side_plane, bool _activated)
	{
		PlayerSpecialWeapon[] side_weapons = new PlayerSpecialWeapon[] { _side_plane.weapon_1, _side_plane.weapon_2 };
		for (int i = 0; i < side_weapons.Length; i++)
		{
			if (!side_weapons[i])
				continue;
			if (_activated)
				side_weapons[i].SidePlanesActivated();
			else
				side_weapons[i].SidePlanesDestroyed();
		}
	}

	public override void SetSidePlanesFormation(int _formation_ix)
	{
		m_formation = Mathf.Clamp(_formation_ix, 0, 1);
	}

	/// <summary>
	/// An event that names a formation flies it whatever the player chose.
	/// </summary>
	public override int GetSidePlanesFormation()
	{
		if (Achievements.HasPlayingEventFlag(EventFlag.EF_FORMATION_1))
			return 0;
		if (Achievements.HasPlayingEventFlag(EventFlag.EF_FORMATION_2))
			return 1;
		return m_formation;
	}

	/// <summary>
	/// Whether the event being played locks formation _formation_ix: the formation that it does not
	/// fly (both when it has no side planes).
	/// </summary>
	public override bool IsSidePlanesFormationLockedByEvent(int _formation_ix)
	{
		if (Achievements.s_event_playing == null)
			return false;
		if (Achievements.HasPlayingEventFlag(EventFlag.EF_NO_SIDE_PLANES))
			return true;
		if (Achievements.HasPlayingEventFlag(EventFlag.EF_FORMATION_1))
			return _formation_ix == 1;
		if (Achievements.HasPlayingEventFlag(EventFlag.EF_FORMATION_2))
			return _formation_ix == 0;
		return false;
	}

	public override UISprite GetSidePlanesFormationUISprite(int _formation_ix)
	{
		if (formation_ui_sprites == null || _formation_ix < 0 || _formation_ix >= formation_ui_sprites.Length)
			return null;
		return formation_ui_sprites[_formation_ix];
	}

	public override void SaveState()
	{
		base.SaveState();
		CloudPrefsWrapper.SetInt(PlayerPlaneModel.s_save_state_name + weapon_type.ToString() + "_formation", m_formation);
	}

	public override void LoadState()
	{
		base.LoadState();
		m_formation = Mathf.Clamp(CloudPrefsWrapper.GetInt(PlayerPlaneModel.s_save_state_name + weapon_type.ToString() + "_formation", m_formation), 0, 1);
	}

	public override void ClearSavedState()
	{
		base.ClearSavedState();
		CloudPrefsWrapper.DeleteKey(PlayerPlaneModel.s_save_state_name + weapon_type.ToString() + "_formation");
	}
}
