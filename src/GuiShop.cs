using UnityEngine;

/// <summary>
/// The weapon shop: the active plane's weapon slots (GuiShopWeaponSlot children), the weapons that
/// can go into the selected slot (GuiShopWeapon children) and the name and description of the
/// selected slot's weapon. Upgrades are bought by the slots themselves; the shop keeps the
/// selection and refreshes everything after a change. It lives on a menu page (GMP_SHOP_WEAPONS)
/// or in the HUD, where the player controller hands it over through AwakeInit.
/// </summary>
[System.Serializable]
public class GuiShop : MonoBehaviour
{
	public GameObject buy_item_effect_root = null;
	public UILabel item_name_label = null;
	public UILabel item_description_label = null;

	[System.NonSerialized]
	public static GuiShop s_instance = null;

	private GuiShopWeaponSlot[] m_slots = null;
	private GuiShopWeapon[] m_weapons = null;
	private GuiShopWeaponSlot m_selected_slot = null;
	private bool m_initialized = false;

	/// <summary>
	/// The HUD's shop stands in when no shop has woken yet; a shop that wakes (the menu's page)
	/// takes over.
	/// </summary>
	public static GuiShop GetInstance()
	{
		if (!s_instance && GuiHud.s_instance && GuiHud.s_instance.gui_shop)
		{
			s_instance = GuiHud.s_instance.gui_shop;
			s_instance.AwakeInit();
		}
		return s_instance;
	}

	public virtual void Awake()
	{
		s_instance = this;
		AwakeInit();
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	/// <summary>
	/// Collects the slots and weapons once, including inactive ones.
	/// </summary>
	public virtual void AwakeInit()
	{
		if (m_initialized)
			return;
		m_initialized = true;
		m_slots = gameObject.GetComponentsInChildren<GuiShopWeaponSlot>(true);
		m_weapons = gameObject.GetComponentsInChildren<GuiShopWeapon>(true);
		if (buy_item_effect_root)
			buy_item_effect_root.SetActive(false);
	}

	public virtual void OnShowShop()
	{
		AwakeInit();
		if (buy_item_effect_root)
			buy_item_effect_root.SetActive(false);
		// The first slot is selected when none is, or when the selected one belongs to another plane
		// layout and is hidden.
		if ((!m_selected_slot || !m_selected_slot.gameObject.activeSelf) && m_slots != null && m_slots.Length > 0)
			m_selected_slot = m_slots[0];
		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		AwakeInit();
		if (!player_controller.s_instance || !player_controller.s_instance.GetActivePlaneModel())
			return;

		int i;
		for (i = 0; i < m_slots.Length; i++)
		{
			if (!m_slots[i])
				continue;
			m_slots[i].UpdateGui();
			if (m_slots[i].ui_toggle)
				m_slots[i].ui_toggle.value = (m_slots[i] == m_selected_slot);
		}

		for (i = 0; i < m_weapons.Length; i++)
			if (m_weapons[i])
				m_weapons[i].UpdateGui(m_selected_slot);

		PlayerSpecialWeapon weapon = m_selected_slot ? m_selected_slot.GetSpecialWeapon() : null;
		if (item_name_label)
			item_name_label.text = weapon ? Localization.Get(weapon.gui_name) : " ";
		if (item_description_label)
			item_description_label.text = weapon ? Localization.Get(weapon.gui_description) : " ";
	}

	public virtual GuiShopWeaponSlot GetSelectedSlot()
	{
		return m_selected_slot;
	}

	public virtual void OnWeaponSlotSelected(GuiShopWeaponSlot _slot)
	{
		m_selected_slot = _slot;
		UpdateGui();
	}

	/// <summary>
	/// Puts the weapon into the selected slot when it fits that slot and no event or the tutorial
	/// locks it. A weapon already in another slot of the same kind swaps places with the slot's
	/// weapon, so no weapon sits in two slots.
	/// </summary>
	public virtual void OnWeaponSelected(GuiShopWeapon _gui_weapon)
	{
		if (!m_selected_slot || !_gui_weapon || !player_controller.s_instance)
			return;
		PlayerSpecialWeapon weapon = _gui_weapon.GetSpecialWeapon();
		if (!weapon || weapon.slot_type != m_selected_slot.weapon_slot_type)
			return;
		if (weapon.IsLockedByEvent() || (globals.s_tutorial && weapon.UsingAmmo()))
			return;

		PlayerSpecialWeapon[] slot_weapons = player_controller.s_instance.GetActivePlaneModel().GetSlotWeapons(m_selected_slot.weapon_slot_type);
		if (slot_weapons != null)
		{
			for (int i = 0; i < slot_weapons.Length; i++)
				if (i != m_selected_slot.slot_ix && slot_weapons[i] == weapon)
					slot_weapons[i] = m_selected_slot.GetSpecialWeapon();
		}
		m_selected_slot.EquipItem(_gui_weapon);
	}
}
