/*
 * Tracks which of two weapon slots, up or down, is highlighted in a dynamic weapon selection
 * panel, and fires the highlighted one on request. Every selection change goes through UpdateGuiMy
 * so the glow matches m_selected_weapon. OnEnable clears the selection, so each showing of the
 * panel starts with nothing lit.
 */
using UnityEngine;

using Boo.Lang.Runtime;
using System.Collections;
[System.Serializable]
public class GuiHudWeaponSelectionDynamic : MonoBehaviour
{
    public GuiHudWeaponSlot hud_weapon_up;
    public GuiHudWeaponSlot hud_weapon_down;
    private GuiHudWeaponSlot m_selected_weapon;
    public virtual void OnEnable()
    {
        GuiHudWeaponSelectionDynamic self_ = this;
        self_.m_selected_weapon = null;
        self_.UpdateGuiMy();
    }
    public new IEnumerator OnActivateDynamicWeapon()
    {
        // With no selection, this coroutine runs to its end in its first step without yielding.
        // Otherwise the slot is clicked and one frame passes before the selection is cleared and
        // the panel hidden.
        if (m_selected_weapon != null)
        {
            m_selected_weapon.OnWeaponClick();
            yield return null;
        }
        m_selected_weapon = null;
        UpdateGuiMy();
        GuiHud.HideWeaponSelectionDynamic();
    }
    public new void OnTrySelectDynamicWeapon(GameObject _raycast_go)
    {
        GuiHudWeaponSelectionDynamic self_ = this;
        // The up slot is tested first. A hit on the slot that is already selected is ignored,
        // which skips a redundant glow refresh.
        if (hud_weapon_up != null && m_selected_weapon != hud_weapon_up && hud_weapon_up.gameObject == _raycast_go)
        {
            self_.m_selected_weapon = hud_weapon_up;
            self_.UpdateGuiMy();
        }
        else if (hud_weapon_down != null && m_selected_weapon != hud_weapon_down && hud_weapon_down.gameObject == _raycast_go)
        {
            self_.m_selected_weapon = hud_weapon_down;
            self_.UpdateGuiMy();
        }
    }
    public new void OnTrySelectDynamicWeaponUp()
    {
        GuiHudWeaponSelectionDynamic self_ = this;
        if (hud_weapon_up != null && m_selected_weapon != hud_weapon_up)
        {
            self_.m_selected_weapon = hud_weapon_up;
            self_.UpdateGuiMy();
        }
    }
    public new void OnTrySelectDynamicWeaponDown()
    {
        GuiHudWeaponSelectionDynamic self_ = this;
        if (hud_weapon_down != null && m_selected_weapon != hud_weapon_down)
        {
            self_.m_selected_weapon = hud_weapon_down;
            self_.UpdateGuiMy();
        }
    }
    private void UpdateGuiMy()
    {
        // Both glows are switched off before the selected one is switched on, so at most one slot
        // glows; with a null selection both stay off.
        if (hud_weapon_up != null)
        {
            if ((bool)hud_weapon_up.button_glow) hud_weapon_up.button_glow.SetActive(false);
        }
        if (hud_weapon_down != null)
        {
            if ((bool)hud_weapon_down.button_glow) hud_weapon_down.button_glow.SetActive(false);
        }
        if (m_selected_weapon != null)
        {
            if ((bool)m_selected_weapon.button_glow) m_selected_weapon.button_glow.SetActive(true);
        }
    }
    public new void Main()
    {
    }
}
