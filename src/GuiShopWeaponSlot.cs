/*
 * Drives one shop slot that shows the special weapon at a given index of one slot type on the
 * active plane model, along with its upgrade level, next upgrade price and lock state, and lets
 * the player buy that upgrade, pick a side-planes formation or equip and unequip a weapon.
 * UpdateGui is the central refresh: it re-reads the weapon from the plane model, caches it and its
 * next upgrade info in private fields, and derives m_buy_enabled, which BuyItem checks before
 * spending currency. Each shown handler ends by refreshing this slot or the whole shop through
 * GuiShop, so the display follows inventory changes. Every UI reference is null-checked before
 * use, so any of them can be left unassigned.
 */
using UnityEngine;

[System.Serializable]
public class GuiShopWeaponSlot : GuiShopWeaponSlotDummy
{
	public eWeaponSlotType weapon_slot_type = eWeaponSlotType.WST_ACTIVE;
	/// <summary>
	/// Index into the array that GetSlotWeapons returns for weapon_slot_type; an index past the
	/// array's end hides the toggle and shows the slot as empty.
	/// </summary>
	public int slot_ix = 0;
	public UISprite weapon_sprite;
	public UISprite add_plus_sprite;
	public UISlider stars_slider;
	public UIToggle[] progress_ui_toggles;
	
	public UILabel price_1;
	public UILabel price_2;
	public UITexture currency_1_ui_texture;
	public UITexture currency_2_ui_texture;
	public UILabel item_name_1;
	public UILabel item_name_2;
	public GameObject buy_button_root;
	
	public UIToggle ui_toggle;
	public UILabel upgrade_label;
	public GameObject info_icon;
	public GameObject unequip_button;
	public GameObject locked_root;
	
	public UIToggle side_planes_formation_1_ui_toggle;
	public UIToggle side_planes_formation_2_ui_toggle;
	public UISprite side_planes_formation_1_ui_sprite;
	public UISprite side_planes_formation_2_ui_sprite;
	public GameObject side_planes_formation_1_locked;
	public GameObject side_planes_formation_2_locked;
	public GameObject side_planes_all_locked;

	public AudioSource buy_sound;
	
	private PlayerSpecialWeapon m_special_weapon;
	private PlayerWeaponUpgradeInfo m_upgrade_info;
	/// <summary>
	/// Written by UpdateGui and cleared by BuyItem; BuyItem does nothing while it is false, so
	/// UpdateGui must have run before a purchase can happen.
	/// </summary>
	private bool m_buy_enabled = false;//upgrade exists
	private bool m_focused = false;
	
	override public void Start()
	{
		// Starts hidden; UpdateGui shows it only while this slot is the shop's selected slot and
		// holds a weapon.
		if( unequip_button )
			unequip_button.SetActive( false );
	}
	
	override public void UpdateGui()
	{
		// Clearing both caches first means a null array, an out-of-range index or an empty entry
		// leaves them null, which the later branches and BuyItem treat as an empty slot.
		m_upgrade_info = null;
		m_special_weapon = null;

		int ix;//loop
		// find current and next upgrade
		PlayerSpecialWeapon[] special_weapons = player_controller.s_instance.GetActivePlaneModel().GetSlotWeapons( weapon_slot_type );
		if( special_weapons != null && slot_ix < special_weapons.Length )
		{
			m_special_weapon = special_weapons[slot_ix];
			if( m_special_weapon )
			{
				PlayerWeaponUpgradeInfo current_upgrade = m_special_weapon.GetUpgradeInfo();
				m_upgrade_info = m_special_weapon.GetNextUpgradeInfo();

				if( weapon_sprite )
				{
					if( m_special_weapon.GetUISprite() )
					{
						weapon_sprite.atlas = m_special_weapon.GetUISprite().atlas;
						weapon_sprite.spriteName = m_special_weapon.GetUISprite().spriteName;
						weapon_sprite.gameObject.SetActive( true );
					}
					else
						weapon_sprite.gameObject.SetActive( false );
				}

				if( upgrade_label )
				{
					if( info_icon )
					{
						// A negative upgrade value shows the info icon in place of the level
						// label.
						info_icon.SetActive( m_special_weapon.GetUpgradeOrAmmoEventHack() < 0 );
						upgrade_label.gameObject.SetActive( m_special_weapon.GetUpgradeOrAmmoEventHack() >= 0 );
					}
					else
						upgrade_label.gameObject.SetActive(true);
					// The label shows level plus one, so level 0 reads "1", while a negative level
					// reads "-".
					upgrade_label.text = m_special_weapon.GetUpgradeOrAmmoEventHack() < 0 ? "-" : (Mathf.Max(0,m_special_weapon.GetUpgradeOrAmmoEventHack())+1).ToString();
				}
				
				if( side_planes_formation_1_ui_toggle && side_planes_formation_2_ui_toggle )
				{
					// Only formation values 0 and 1 light a toggle; any other value leaves both
					// off.
					side_planes_formation_1_ui_toggle.value = m_special_weapon.GetSidePlanesFormation() == 0;
					side_planes_formation_2_ui_toggle.value = m_special_weapon.GetSidePlanesFormation() == 1;
				}
				
				if( side_planes_formation_1_ui_sprite && side_planes_formation_2_ui_sprite )
				{
					UISprite sprite_tmp = m_special_weapon.GetSidePlanesFormationUISprite(0);
					if( sprite_tmp )
					{
						side_planes_formation_1_ui_sprite.atlas = sprite_tmp.atlas;
						side_planes_formation_1_ui_sprite.spriteName = sprite_tmp.spriteName;
					}
					
					sprite_tmp = m_special_weapon.GetSidePlanesFormationUISprite(1);
					if( sprite_tmp )
					{
						side_planes_formation_2_ui_sprite.atlas = sprite_tmp.atlas;
						side_planes_formation_2_ui_sprite.spriteName = sprite_tmp.spriteName;
					}
				}


				if( side_planes_formation_1_locked && side_planes_formation_2_locked )
				{
					side_planes_formation_1_locked.SetActive( m_special_weapon.IsSidePlanesFormationLockedByEvent(0) );
					side_planes_formation_2_locked.SetActive( m_special_weapon.IsSidePlanesFormationLockedByEvent(1) );
				}

				if( locked_root )
				{
					// The lock overlay shows when the weapon is event-locked or when, during the
					// tutorial, it uses ammo.
					locked_root.SetActive( m_special_weapon.IsLockedByEvent() || (globals.s_tutorial && m_special_weapon.UsingAmmo()) );
					if( side_planes_all_locked && side_planes_formation_1_locked && side_planes_formation_2_locked )
					{
						// When both formations are event-locked, the single all-locked marker
						// replaces the two per-formation markers and the general lock overlay.
						if( m_special_weapon.IsSidePlanesFormationLockedByEvent(0) && m_special_weapon.IsSidePlanesFormationLockedByEvent(1) )
						{
							side_planes_all_locked.SetActive( true );
							side_planes_formation_1_locked.SetActive( false );
							side_planes_formation_2_locked.SetActive( false );
							locked_root.SetActive( false );
						}
						else
							side_planes_all_locked.SetActive( false );
					}
				}
			}
		}
		
		if( ui_toggle )
		{
			// With a null array the toggle keeps whatever active state it had.
			if( special_weapons != null )
			 	ui_toggle.gameObject.SetActive( slot_ix < special_weapons.Length );
		}

		if( !m_special_weapon )
		{
			if( weapon_sprite )
				weapon_sprite.gameObject.SetActive( false );
			if( upgrade_label )
				upgrade_label.gameObject.SetActive( false );
			if( info_icon )
				info_icon.SetActive( false );
		}

		if( add_plus_sprite && weapon_sprite )
			add_plus_sprite.gameObject.SetActive( !weapon_sprite.gameObject.activeSelf );
		
		{
			bool not_available = false;
			if( m_upgrade_info != null && m_special_weapon != null )
			{
				// Blocked when the level has reached the maximum, the weapon is event-locked, or
				// the tutorial is running and it uses ammo.
				not_available = ( m_special_weapon.GetUpgradeOrAmmoEventHack() >= m_special_weapon.GetMaxUpgradeOrAmmo() ) || m_special_weapon.IsLockedByEvent() || (globals.s_tutorial && m_special_weapon.UsingAmmo());
				// Buying also needs an unlocked next upgrade and enough of its currency; for
				// example, a price of 500 with a balance of 499 disables the button.
				m_buy_enabled = !not_available && !m_upgrade_info.locked && PlayerInventory.GetCurrency( m_upgrade_info.GetCurrencyType() ) >= m_upgrade_info.GetPrice();
				
				string item_name_text = Localization.Get( m_special_weapon.gui_name );
				string price_text = null;
				// A single space, not an empty string, is used as the blank price text here and in
				// the empty-slot branch.
				if( m_special_weapon.IsLockedByEvent() || (globals.s_tutorial && m_special_weapon.UsingAmmo()) )
					price_text = " ";
				else
					price_text = not_available ? " " : m_upgrade_info.GetPrice().ToString();
				
				if( stars_slider )
					stars_slider.value = Mathf.Clamp01( (1f+m_special_weapon.GetUpgradeOrAmmoEventHack())/(m_special_weapon.GetMaxUpgradeOrAmmo()+1f) );
				
				//optional
				if( progress_ui_toggles != null )
					for( ix = 0; ix < progress_ui_toggles.Length; ++ix )
						if( progress_ui_toggles[ix] )
							progress_ui_toggles[ix].value = m_special_weapon.GetUpgradeOrAmmoEventHack() > ix;
			
				if( price_1 )
					price_1.text = price_text;
				if( price_2 )
					price_2.text = price_text;
				
				if( currency_1_ui_texture )
					currency_1_ui_texture.mainTexture = not_available ? null : PlayerInventory.GetCurrencyTexture( m_upgrade_info.GetCurrencyType() );
				if( currency_2_ui_texture )
					currency_2_ui_texture.mainTexture = not_available ? null : PlayerInventory.GetCurrencyTexture( m_upgrade_info.GetCurrencyType() );
				
				if( item_name_1 )
					item_name_1.text = item_name_text;
				if( item_name_2 )
					item_name_2.text = item_name_text;
			}
			else
			{
				m_buy_enabled = false;
				if( stars_slider )
					stars_slider.value = 0;
				
				if( price_1 )
					price_1.text = " ";
				if( price_2 )
					price_2.text = " ";
				
				if( currency_1_ui_texture )
					currency_1_ui_texture.mainTexture = null;
				if( currency_2_ui_texture )
					currency_2_ui_texture.mainTexture = null;
				
				if( item_name_1 )
					item_name_1.text = " ";
				if( item_name_2 )
					item_name_2.text = " ";
				
				if( progress_ui_toggles != null )
					for( ix = 0; ix < progress_ui_toggles.Length; ++ix )
						if( progress_ui_toggles[ix] )
							progress_ui_toggles[ix] .value = false;
			}
		}
		
		
		if( stars_slider && stars_slider.foregroundWidget )
		{
			// A zero-value bar has its foreground made fully transparent, so no sliver of fill
			// shows.
			float alpha = stars_slider.value != 0 ? 1.0f : 0;
			Color color = stars_slider.foregroundWidget.color;
			color.a = alpha;
			stars_slider.foregroundWidget.color = color;
		}
		
		if( unequip_button )
			if( GuiShop.GetInstance().GetSelectedSlot() == this && m_special_weapon != null )
				unequip_button.SetActive( true );
			else
				unequip_button.SetActive( false );

		{
			// The whole slot is hidden unless the active plane is purchased and the shop is
			// visible; it runs last, so the fields above are filled even when the slot ends up
			// inactive.
			bool activate = player_controller.s_instance.GetActivePlaneModel().IsPurchased() && globals.s_shop_visible; 
			if( buy_button_root )
			{
				UIButton button = (UIButton)buy_button_root.GetComponent( typeof(UIButton) );
				if( button )
				{
					button.isEnabled = m_buy_enabled;
					UIWidget button_widget = (UIWidget)buy_button_root.GetComponent( typeof(UIWidget) );
					if( button_widget )
						button_widget.alpha = m_buy_enabled ? 1.0f : 0.35f;
				}
			}

			gameObject.SetActive( activate );
		}
	}
	
	
	override public PlayerSpecialWeapon GetSpecialWeapon()
	{
		return m_special_weapon;
	}
	
	public override void OnWeaponSlotEnter()
	{
		Debug.Log("OnWeaponSlotEnter "+weapon_slot_type+"   ix: "+slot_ix);
		m_focused = true;
		// Refreshing before notifying the shop lets the shop read the weapon currently in this
		// slot.
		UpdateGui();
		GuiShop.GetInstance().OnWeaponSlotSelected( this );
	}
	
	public override void OnSidePlanesFormation1()
	{
		if( m_special_weapon )
			m_special_weapon.SetSidePlanesFormation(0);
		UpdateGui();
	}
	
	public override void OnSidePlanesFormation2()
	{
		if( m_special_weapon )
			m_special_weapon.SetSidePlanesFormation(1);
		UpdateGui();
	}

	
	public override void BuyButtonActivate( bool _activate )
	{
		if( buy_button_root )
			buy_button_root.SetActive( _activate );
	}
	
	public override void BuyItem()
	{
		// These guards rely on state cached by the last UpdateGui; an empty slot or a blocked
		// upgrade exits quietly.
		if( !m_upgrade_info )
			return;
		if( !m_special_weapon )
			return;
		if( !m_buy_enabled )
			return;
		
		// The balance is checked again because it may have changed since the last refresh; a
		// shortfall opens the not-enough-coins page instead of buying.
		if( PlayerInventory.GetCurrency( m_upgrade_info.GetCurrencyType() ) < m_upgrade_info.GetPrice() )
		{
			GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_COINS);
			return;
		}
		
		Debug.Log( "Buy Item "+m_upgrade_info.item_name );
		Analytics.OnBuyItem( m_special_weapon.weapon_type.ToString(), 1, "Upgrade", m_upgrade_info.GetPrice(), m_upgrade_info.GetCurrencyType().ToString() );
		// Adding the negated price deducts it from the player's balance.
		PlayerInventory.AddCurrency( m_upgrade_info.GetCurrencyType(), -m_upgrade_info.GetPrice() );
		
		// The level rises by one and is applied to the weapon before the inventory state is saved.
		m_special_weapon.AddAmmoOrUpgrade(1);
		m_special_weapon.UpdateWeaponByUpgrade();
		if( player_controller.s_instance )
			player_controller.s_instance.SaveInventoryState();//savve new equip and selection in loadout
		
		m_buy_enabled = false;//disable buy btn for sure
		
		// The whole-shop refresh recomputes m_buy_enabled for this and the other slots from the
		// new level and balance.
		GuiShop.GetInstance().UpdateGui();
		
		if( buy_sound )
			buy_sound.Play();

		if( GuiShop.GetInstance().buy_item_effect_root )
		{
			// The shared purchase effect is moved under this slot, placed at its origin, then
			// restarted by broadcasting reset and play messages to its children.
			GuiShop.GetInstance().buy_item_effect_root.transform.parent = transform;
			GuiShop.GetInstance().buy_item_effect_root.transform.localPosition = Vector3.zero;
			GuiShop.GetInstance().buy_item_effect_root.SetActive(true);
			GuiShop.GetInstance().buy_item_effect_root.BroadcastMessage( "ResetToBeginning", null, SendMessageOptions.DontRequireReceiver);
			GuiShop.GetInstance().buy_item_effect_root.BroadcastMessage( "PlayForward", null, SendMessageOptions.DontRequireReceiver);
		}

		// Only main-weapon and side-planes slots trigger the HUD's main-weapon activation after a
		// purchase.
		if( weapon_slot_type == eWeaponSlotType.WST_MAIN || weapon_slot_type == eWeaponSlotType.WST_SIDE_PLANES )
			GuiHud.PlaneSelectionActivateMainWeapon();
	}
	
	override public void EquipItem( GuiShopWeapon _selected_gui_weapon )
	{
		if( _selected_gui_weapon )
			print("EquipItem "+_selected_gui_weapon.weapon_type);
		else
			print("UnequipItem");

		PlayerSpecialWeapon[] special_weapons = player_controller.s_instance.GetActivePlaneModel().GetSlotWeapons( weapon_slot_type );
		if( special_weapons != null )
		{
			if( slot_ix < special_weapons.Length )
			{
				// A null argument unequips, storing null into this slot's entry.
				m_special_weapon = _selected_gui_weapon ? _selected_gui_weapon.GetSpecialWeapon() : null;
				special_weapons[slot_ix] = m_special_weapon;

				if( player_controller.s_instance )
				{
					// After saving, all weapons are deactivated and then the plane's first main
					// weapon and its side planes are reactivated.
					player_controller.s_instance.SaveInventoryState();
					
					if( PlayerInventory.s_instance )
						PlayerInventory.s_instance.DeactivateAllWeapons();
					
					//needed for side planes only...
					player_controller.s_instance.GetActivePlaneModel().ActivateFirstSpecificMainWeapon();
					player_controller.s_instance.GetActivePlaneModel().ActivateSidePlanes( true );
				}
			}
		}
		
		// The shop refreshes even when the slot array is null or the index is out of range, so the
		// display is redrawn whether or not anything changed.
		GuiShop.GetInstance().UpdateGui();
	}
}
