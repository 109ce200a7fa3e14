using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The tail gunner special weapon: for attack_time seconds the player leaves the plane for the
/// rear-gunner cockpit (TailGunnerController), behind a screen fade, and comes back the same way.
/// It spends one SW_TAIL_GUNNER ammo a use, like the other ammo weapons.
/// </summary>
[Serializable]
public class PlayerSpecialWeaponTailGunner : PlayerSpecialWeapon
{
	public PlayerSpecialWeaponTailGunner()
	{
		weapon_type = eSpecialWeaponType.SW_TAIL_GUNNER;
		ammo = eSpecialWeaponType.SW_TAIL_GUNNER;
		attack_time = 15.0f;
	}

	private MonoBehaviour m_runner;
	private IEnumerator m_timer_routine;

	/// <summary>
	/// The coroutines run on the player: the plane model (and this weapon with it) is switched off
	/// while the cockpit is up, and the controller switches itself off at the end of a fade.
	/// </summary>
	private MonoBehaviour GetRunner()
	{
		player_controller player = player_controller.GetPlayer(transform);
		return player ? (MonoBehaviour)player : this;
	}

	private void StopTimer()
	{
		if (m_runner && m_timer_routine != null)
			m_runner.StopCoroutine(m_timer_routine);
		m_timer_routine = null;
	}

	public override void ActivateWeapon()
	{
		if (side_weapon)
			return;
		base.ActivateWeapon();
		StopTimer();
		m_runner = GetRunner();
		m_timer_routine = TailGunnerTimedCR();
		m_runner.StartCoroutine(m_timer_routine);
	}

	private IEnumerator TailGunnerTimedCR()
	{
		ActivateTailGunnerScreenFade();
		yield return new WaitForSeconds(m_attack_time);
		m_timer_routine = null;
		yield return m_runner.StartCoroutine(DeactivateTailGunnerScreenFade());
	}

	/// <summary>
	/// Into the cockpit behind a screen fade.
	/// </summary>
	public virtual void ActivateTailGunnerScreenFade()
	{
		TailGunnerController tail_gunner = TailGunnerController.s_instance;
		if (!tail_gunner || PlayerSpecialWeapon.s_main_menu_preview)
			return;
		GetRunner().StartCoroutine(tail_gunner.TailGunnerActivateScreenFadeCR(true));
	}

	/// <summary>
	/// Back to the plane behind a screen fade; the weapon is off once the fade has ended.
	/// </summary>
	public virtual IEnumerator DeactivateTailGunnerScreenFade()
	{
		StopTimer();
		TailGunnerController tail_gunner = TailGunnerController.s_instance;
		if (tail_gunner && tail_gunner.gameObject.activeSelf)
			yield return GetRunner().StartCoroutine(tail_gunner.TailGunnerActivateScreenFadeCR(false));
		base.DeactivateWeapon();
		if (player_controller.s_instance)
			player_controller.s_instance.UpdateSpecialWeaponTextures();
	}

	/// <summary>
	/// Straight into the cockpit, without fade, ammo or timer.
	/// </summary>
	public virtual void ActivateTailGunner()
	{
		s_special_weapons_flags |= m_weapon_flag;
		if (m_player_invulnerable)
			s_player_invulnerable_flags |= m_weapon_flag;
		if (TailGunnerController.s_instance)
			TailGunnerController.s_instance.TailGunnerActivate(true);
	}

	/// <summary>
	/// Straight back to the plane.
	/// </summary>
	public virtual void DeactivateTailGunner()
	{
		StopTimer();
		base.DeactivateWeapon();
		if (TailGunnerController.s_instance)
			TailGunnerController.s_instance.TailGunnerActivate(false);
	}

	/// <summary>
	/// Switched off while the cockpit is up (the plane's weapons are all dropped): back to the plane.
	/// </summary>
	public override void DeactivateWeapon()
	{
		bool was_active = IsWeaponActive();
		base.DeactivateWeapon();
		if (was_active)
			StopTimer();
		if (was_active && globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER && TailGunnerController.s_instance && TailGunnerController.s_instance.gameObject.activeSelf)
			TailGunnerController.s_instance.TailGunnerActivate(false);
	}
}
