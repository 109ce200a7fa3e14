using System;
using UnityEngine;

/// <summary>
/// The plane selection screen, on the main menu's GMP_PLANE_SELECTION page and in the HUD before a
/// level starts. It shows the player's planes (the player controller's plane models, and the
/// GuiPlaneItem children laid out around the selected one), the selected plane's name, qualities,
/// price and owned state, selects the next plane (OnNextPlane) and buys the selected one
/// (BuyItem, the menu's buy button) through its billing item. A plane that is not owned is never
/// flown: leaving the screen, or going on from it, takes the last owned plane back.
/// It is the NGUI form of the empty gui_plane_selection component.
/// </summary>
[Serializable]
public class GuiPlaneSelection : gui_plane_selection
{
	public bool in_game_plane_selection = false;
	public GameObject buy_button_root = null;
	public GameObject upgrade_button_root = null;
	public GameObject owned_root = null;
	public GameObject locked_root = null;
	public UILabel plane_name_label = null;
	public UILabel price_label = null;
	public UITexture currency_ui_texture = null;
	public UITexture plane_ui_texture = null;
	public UISlider health_slider = null;
	public UISlider armor_slider = null;
	public UISlider attack_power_slider = null;
	public float item_spacing = 200f;
	public AudioSource buy_sound = null;

	private GuiPlaneItem[] m_plane_items = null;
	private int m_center_ix = 0;
	private int m_last_owned_ix = -1;
	// Set while this screen holds the menu's next button disabled.
	private bool m_next_button_disabled = false;
	// Set once the plane saved as the last one flown (gui_pause_menu) has been taken back this run.
	private static bool s_saved_plane_taken = false;

	public virtual void InitPlaneSelection()
	{
		// The first selection of a run (the menu's, as the menu starts) takes the saved plane back.
		if (!s_saved_plane_taken)
		{
			s_saved_plane_taken = true;
			player_controller.s_plane_model_ix = PlayerPrefs.GetInt("last_selected_plane", player_controller.s_plane_model_ix);
		}
		m_plane_items = gameObject.GetComponentsInChildren<GuiPlaneItem>(true);
		if (HasPlanes())
		{
			if (GetActivePlane().IsPurchased())
				m_last_owned_ix = player_controller.s_plane_model_ix;
			SelectionScrollCenter(player_controller.s_plane_model_ix);
		}
		UpdateGui();
	}

	public virtual void OnMenuPageActivated()
	{
		InitPlaneSelection();
	}

	public virtual void OnDisable()
	{
		KeepOwnedPlane();
		if (m_next_button_disabled)
		{
			m_next_button_disabled = false;
			if (GuiMainMenu.s_instance)
				GuiMainMenu.s_instance.EnableNextButton(true);
		}
	}

	/// <summary>
	/// Lays the plane items out in a row with the item of plane index _ix in the middle.
	/// </summary>
	public virtual void SelectionScrollCenter(int _ix)
	{
		m_center_ix = _ix;
		if (m_plane_items == null)
			m_plane_items = gameObject.GetComponentsInChildren<GuiPlaneItem>(true);
		if (!HasPlanes())
			return;
		for (int i = 0; i < m_plane_items.Length; i++)
		{
			if (!m_plane_items[i])
				continue;
			int plane_ix = GetPlaneIx(m_plane_items[i].plane_type);
			m_plane_items[i].gameObject.SetActive(plane_ix != -1);
			if (plane_ix == -1)
				continue;
			Vector3 pos = m_plane_items[i].transform.localPosition;
			pos.x = (plane_ix - _ix) * item_spacing;
			m_plane_items[i].transform.localPosition = pos;
		}
	}

	public virtual void UpdateGui()
	{
		if (!HasPlanes())
			return;
		PlayerPlaneModel plane = GetActivePlane();
		bool purchased = plane.IsPurchased();
		BillingItem billing_item = BillingSystem.GetItem(plane.billing_item_type);

		if (plane_name_label)
			plane_name_label.text = Localization.Get(plane.plane_name);
		if (plane_ui_texture)
			plane_ui_texture.mainTexture = plane.selection_texture;
		if (price_label)
		{
			if (purchased || !billing_item)
				price_label.text = " ";
			else
				price_label.text = (billing_item.currency_type == CurrencyType.CT_RMB) ? billing_item.GetLocalizedPriceString() : billing_item.price.ToString();
		}
		if (currency_ui_texture)
			currency_ui_texture.mainTexture = (!purchased && billing_item) ? PlayerInventory.GetCurrencyTexture(billing_item.currency_type) : null;
		if (buy_button_root)
			buy_button_root.SetActive(!purchased && billing_item);
		if (upgrade_button_root)
			upgrade_button_root.SetActive(purchased);
		if (owned_root)
			owned_root.SetActive(purchased);
		if (locked_root)
			locked_root.SetActive(!purchased);
		if (health_slider)
			health_slider.value = plane.health_gui / 100f;
		if (armor_slider)
			armor_slider.value = plane.armor_gui / 100f;
		if (attack_power_slider)
			attack_power_slider.value = plane.attack_power_max > 0 ? plane.attack_power_gui / plane.attack_power_max : 0;

		// On the menu page, going on needs an owned plane.
		if (GuiMainMenu.s_instance && GuiMenuPage.s_active_page_type == eGuiMenuPageType.GMP_PLANE_SELECTION)
		{
			GuiMainMenu.s_instance.EnableNextButton(purchased);
			m_next_button_disabled = !purchased;
		}
	}

	public virtual void OnNextPlane()
	{
		if (HasPlanes())
			SelectPlane((player_controller.s_plane_model_ix + 1) % player_controller.s_instance.plane_models_list.Length);
	}

	/// <summary>
	/// Makes plane _ix the player's plane. An event that names its plane keeps that one.
	/// </summary>
	public virtual void SelectPlane(int _ix)
	{
		if (!HasPlanes() || _ix < 0 || _ix >= player_controller.s_instance.plane_models_list.Length || !player_controller.s_instance.plane_models_list[_ix])
			return;
		if (Achievements.EventAirplaneSpecific())
			return;
		player_controller.s_plane_model_ix = _ix;
		player_controller.s_instance.UpdatePlaneModel();
		ActivateMainWeapon();
		if (GetActivePlane().IsPurchased())
			m_last_owned_ix = _ix;
		SelectionScrollCenter(_ix);
		UpdateGui();
		if (GuiMainMenu.s_instance)
			GuiMainMenu.s_instance.UpdatePlaneIcon();
		if (GuiShop.s_instance && GuiShop.s_instance.gameObject.activeInHierarchy)
			GuiShop.s_instance.UpdateGui();
	}

	/// <summary>
	/// Restarts the selected plane's main weapon, so the preview shows its current upgrade.
	/// </summary>
	public virtual void ActivateMainWeapon()
	{
		if (!HasPlanes())
			return;
		PlayerPlaneModel plane = GetActivePlane();
		plane.DeactivateMainWeapon();
		plane.ActivateFirstSpecificMainWeapon();
	}

	/// <summary>
	/// Buys the selected plane through its billing item; short of coins or gems, the not-enough page
	/// opens instead.
	/// </summary>
	public virtual void BuyItem()
	{
		if (!HasPlanes())
			return;
		PlayerPlaneModel plane = GetActivePlane();
		if (plane.IsPurchased())
			return;
		BillingItem billing_item = BillingSystem.GetItem(plane.billing_item_type);
		if (!billing_item)
			return;
		if (billing_item.currency_type != CurrencyType.CT_RMB && !billing_item.CanBuy())
		{
			GuiShopGeneric.ShowNotEnoughCurrency(billing_item.currency_type);
			return;
		}
		BillingSystem.BuyItem(plane.billing_item_type, OnBuyFinished);
	}

	public virtual void OnBuyFinished(bool _success)
	{
		if (!HasPlanes())
			return;
		if (GetActivePlane().IsPurchased())
		{
			m_last_owned_ix = player_controller.s_plane_model_ix;
			if (_success && buy_sound)
				buy_sound.Play();
		}
		UpdateGui();
		GuiMainMenu.UpdateGuiPlayerInfoStatic();
		if (GuiMainMenu.s_instance)
			GuiMainMenu.s_instance.UpdatePlaneIcon();
	}

	public virtual void OnNextButtonClick()
	{
		KeepOwnedPlane();
	}

	/// <summary>
	/// Takes the last owned plane (else the first owned one) back when the selected plane is not
	/// owned. An event that names its plane is left alone.
	/// </summary>
	private void KeepOwnedPlane()
	{
		if (!HasPlanes() || globals.s_aplication_quit || Achievements.EventAirplaneSpecific())
			return;
		if (GetActivePlane().IsPurchased())
			return;
		int ix = m_last_owned_ix;
		PlayerPlaneModel[] planes = player_controller.s_instance.plane_models_list;
		if (ix < 0 || ix >= planes.Length || !planes[ix] || !planes[ix].IsPurchased())
		{
			ix = -1;
			for (int i = 0; i < planes.Length && ix == -1; i++)
				if (planes[i] && planes[i].IsPurchased())
					ix = i;
		}
		if (ix == -1)
			return;
		player_controller.s_plane_model_ix = ix;
		player_controller.s_instance.UpdatePlaneModel();
		if (gameObject.activeInHierarchy)
		{
			SelectionScrollCenter(ix);
			UpdateGui();
		}
		if (GuiMainMenu.s_instance)
			GuiMainMenu.s_instance.UpdatePlaneIcon();
	}

	private bool HasPlanes()
	{
		return player_controller.s_instance && player_controller.s_instance.plane_models_list != null
			&& player_controller.s_plane_model_ix >= 0 && player_controller.s_plane_model_ix < player_controller.s_instance.plane_models_list.Length
			&& player_controller.s_instance.plane_models_list[player_controller.s_plane_model_ix];
	}

	private PlayerPlaneModel GetActivePlane()
	{
		return player_controller.s_instance.GetActivePlaneModel();
	}

	private int GetPlaneIx(PlayerPlaneType _plane_type)
	{
		PlayerPlaneModel[] planes = player_controller.s_instance.plane_models_list;
		for (int i = 0; i < planes.Length; i++)
			if (planes[i] && planes[i].plane_type == _plane_type)
				return i;
		return -1;
	}
}
