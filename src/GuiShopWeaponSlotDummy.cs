using UnityEngine;

/// <summary>
/// A weapon shop slot that shows nothing and sells nothing: the base of GuiShopWeaponSlot. The shop,
/// the menu and the slot's own buttons talk to a slot only through these members.
/// </summary>
[System.Serializable]
public class GuiShopWeaponSlotDummy : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void UpdateGui()
	{
	}

	public virtual PlayerSpecialWeapon GetSpecialWeapon()
	{
		return null;
	}

	public virtual void OnWeaponSlotEnter()
	{
	}

	public virtual void OnSidePlanesFormation1()
	{
	}

	public virtual void OnSidePlanesFormation2()
	{
	}

	public virtual void BuyButtonActivate(bool _activate)
	{
	}

	public virtual void BuyItem()
	{
	}

	public virtual void EquipItem(GuiShopWeapon _selected_gui_weapon)
	{
	}

	/// <summary>
	/// A tap on the slot enters it, as key navigation does.
	/// </summary>
	public virtual void OnClick()
	{
		OnWeaponSlotEnter();
	}
}
