/*
 * Drives one HUD weapon slot: it shows the assigned special weapon's sprite and ammo, and turns a
 * click into a weapon activation. SetSpecialWeapon stores the weapon and refreshes the display
 * through UpdateGui. UpdateGui dims the sprite when the weapon can't be used right now.
 * OnWeaponClick applies matching rules and then hides the dynamic weapon selection panel. The slot
 * whose slot_ix is 666 is never dimmed for being not activable, and clicking it cycles the plane's
 * main weapon instead.
 */
using UnityEngine;

using Boo.Lang.Runtime;
[System.Serializable]
public class GuiHudWeaponSlot : MonoBehaviour
{
    public int slot_ix;
    public UISprite weapon_sprite;
    public UILabel upgrade_label;
    public GameObject button_glow;
    private PlayerSpecialWeapon m_special_weapon;
    private PlayerWeaponUpgradeInfo m_upgrade_info;
    private Transform m_transform;
    public virtual void Awake()
    {
        m_transform = transform;
    }
    public virtual void UpdateGui()
    {
        // Nothing is refreshed while the parent object is inactive. m_transform comes from Awake,
        // so this needs Awake to have run first.
        if (m_transform.parent.gameObject.activeSelf == false) return;
        // flag1_ set to true means the sprite is drawn dimmed at alpha 0.25.
        bool flag1_ = false;
        bool flag2_ = false;
        if ((bool)m_special_weapon)
        {
            if (player_controller.s_instance.IsAnimated() || ((m_special_weapon.IsActivable() == false) && (slot_ix != 666)))
            {
                flag1_ = true;
            }
            // In the tutorial the normal rule is overridden. The sprite stays bright only for the
            // tail gunner weapon in the TA_TAIL_GUNNER step, or for slot 1 in the TA_SUPER_CANON
            // step; every other case is dimmed.
            if (globals.s_tutorial)
            {
                if (((m_special_weapon.weapon_type == eSpecialWeaponType.SW_TAIL_GUNNER) && (player_controller.s_instance.GetTutorialAction() == TutorialActionType.TA_TAIL_GUNNER)) || ((slot_ix == 1) && (player_controller.s_instance.GetTutorialAction() == TutorialActionType.TA_SUPER_CANON)))
                {
                    flag1_ = false;
                }
                else
                {
                    flag1_ = true;
                }
            }
            if ((bool)weapon_sprite && (bool)m_special_weapon.GetUISprite())
            {
                weapon_sprite.atlas = m_special_weapon.GetUISprite().atlas;
                weapon_sprite.spriteName = m_special_weapon.GetUISprite().spriteName;
            }
            if ((bool)upgrade_label)
            {
                if (m_special_weapon.weapon_type == eSpecialWeaponType.SW_BOMB)
                {
                    upgrade_label.gameObject.SetActive(false);
                }
                else
                {
                    upgrade_label.gameObject.SetActive(true);
                    upgrade_label.text = m_special_weapon.GetAmmo().ToString();
                }
            }
            weapon_sprite.gameObject.SetActive(true);
            if (flag1_)
            {
                weapon_sprite.alpha = 0.25f;
            }
            else
            {
                weapon_sprite.alpha = 1f;
            }
	    }
        else
        {
            weapon_sprite.gameObject.SetActive(false);
        }
    }
    public new void SetSpecialWeapon(object _player_special_weapon)
    {
        GuiHudWeaponSlot self_ = this;
        object _temp2 = _player_special_weapon;
        // The parameter is typed object, so a value that is not already a PlayerSpecialWeapon is
        // converted with Boo's RuntimeServices.Coerce before the cast.
        if (!(_player_special_weapon is PlayerSpecialWeapon))
        {
            _temp2 = RuntimeServices.Coerce(_temp2, typeof(PlayerSpecialWeapon));
        }
        self_.m_special_weapon = (PlayerSpecialWeapon)_temp2;
        UpdateGui();
    }
    public new PlayerSpecialWeapon GetSpecialWeapon()
    {
        return m_special_weapon;
    }
    public new void OnWeaponClick()
    {
        if (slot_ix == 666)
        {
            if (player_controller.s_instance.IsAlive() && (player_controller.s_instance.IsAnimated() == false))
            {
                player_controller.s_instance.GetActivePlaneModel().ActivateNextMainWeapon();
            }
        }
        else
        {
            if ((bool)m_special_weapon)
            {
                // Tutorial clicks act only in the matching step. In the tail gunner step the click
                // marks the step done and takes one ammo through AddAmmo(-1) without going through
                // GuiHud. In the super canon step it activates slot 1 through GuiHud when that
                // weapon is activable.
                if (globals.s_tutorial)
                {
                    if ((player_controller.s_instance.GetTutorialAction() == TutorialActionType.TA_TAIL_GUNNER) && (m_special_weapon.weapon_type == eSpecialWeaponType.SW_TAIL_GUNNER))
                    {
                        player_controller.s_instance.SetTutorialActionDone(true);
                        m_special_weapon.AddAmmo(-1);
                    }
                    else if ((player_controller.s_instance.GetTutorialAction() == TutorialActionType.TA_SUPER_CANON) && (slot_ix == 1) && m_special_weapon.IsActivable())
                    {
                        GuiHud.s_instance.WeaponActivated(m_special_weapon);
                    }
                }
                else if (m_special_weapon.IsActivable() && player_controller.s_instance.IsAlive() && (player_controller.s_instance.IsAnimated() == false))
                {
                    GuiHud.s_instance.WeaponActivated(m_special_weapon);
                }
            }
        }
        // This is reached on every path, so the panel closes even when the click did nothing.
        GuiHud.HideWeaponSelectionDynamic();
    }
    public new void Main()
    {
    }
}
