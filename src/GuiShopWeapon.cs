using UnityEngine;

/// <summary>
/// One weapon offered in the weapon shop's list. A tap equips it into the shop's selected slot;
/// the list shows only the weapons that fit the selected slot.
/// </summary>
[System.Serializable]
public class GuiShopWeapon : MonoBehaviour
{
	public eSpecialWeaponType weapon_type = eSpecialWeaponType.SW_NONE;
	public UISprite weapon_sprite = null;
	public UILabel name_label = null;
	public GameObject equipped_root = null;
	public GameObject locked_root = null;

	/// <summary>
	/// The active plane's own weapon of this type, else the inventory's. Null without either.
	/// </summary>
	public virtual PlayerSpecialWeapon GetSpecialWeapon()
	{
		if (player_controller.s_instance)
		{
			PlayerPlaneModel plane = player_controller.s_instance.GetActivePlaneModel();
			if (plane)
			{
				PlayerSpecialWeapon plane_weapon = plane.FindWeapon(weapon_type);
				if (plane_weapon)
					return plane_weapon;
			}
		}
		return PlayerInventory.s_instance ? PlayerInventory.s_instance.GetWeapon(weapon_type) : null;
	}

	/// <summary>
	/// Shown only while the selected slot takes this weapon's slot type; marked when that slot holds
	/// it.
	/// </summary>
	public virtual void UpdateGui(GuiShopWeaponSlot _selected_slot)
	{
		PlayerSpecialWeapon weapon = GetSpecialWeapon();
		bool fits = weapon && _selected_slot && weapon.slot_type == _selected_slot.weapon_slot_type;
		gameObject.SetActive(fits);
		if (!fits)
			return;

		if (weapon_sprite && weapon.GetUISprite())
		{
			weapon_sprite.atlas = weapon.GetUISprite().atlas;
			weapon_sprite.spriteName = weapon.GetUISprite().spriteName;
		}
		if (name_label)
			name_label.text = Localization.Get(weapon.gui_name);
		if (equipped_root)
			equipped_root.SetActive(_selected_slot.GetSpecialWeapon() == weapon);
		if (locked_root)
			locked_root.SetActive(weapon.IsLockedByEvent() || (globals.s_tutorial && weapon.UsingAmmo()));
	}

	public virtual void OnClick()
	{
		if (GuiShop.GetInstance())
			GuiShop.GetInstance().OnWeaponSelected(this);
	}
}
