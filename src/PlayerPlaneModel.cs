/*
 * Holds one player plane's stats, visual parts and five weapon slot arrays (main, active, passive,
 * side planes, other), and drives those weapons. InitWeaponsArray merges the non-null main,
 * active, passive and side-plane weapons into the cached m_weapons array, which most lookups and
 * broadcasts then search by weapon type. The main weapons are cycled through
 * m_active_main_weapon_ix, which counts only non-null entries. Element 0 of weapons_active is the
 * bomb, and input keys map to active slots from index 1. Slot contents can be written to
 * PlayerPrefs or removed from it, and the stat fields round-trip through a GameDataItem.
 */
using UnityEngine;

[System.Serializable]
public class PlayerPlaneModel : MonoBehaviour {
    /// <summary>
    /// Part of every PlayerPrefs key and the Key of the serialized GameDataItem, so planes of
    /// different types keep their saved data apart.
    /// </summary>
    public PlayerPlaneType plane_type = PlayerPlaneType.PPT_NONE ;

    public Renderer plane_renderer ;
	public string	plane_name = "" ;

	public float	armor = 5.0f ;
	public float	attack_power_min = 1.0f ;
	public float	attack_power_max = 10.0f ;
	public float	attack_power_gui = 5.0f ;
	public float	health_gui = 100.0f ;
	public float	armor_gui = 100.0f ;

    public Material material_hit ;

	public Transform shadow ;
	public GameObject shield ;
	public PlayerTemporalShield temporal_shield ;


	public TrailRenderer wing_trail_left ;
	public TrailRenderer wing_trail_right ;

	public Texture selection_texture ;
	public Texture freeze_texture ;

	/// <summary>
	/// Handed to the player controller's speed limit by InitPlaneModel.
	/// </summary>
	public float max_speed ;

	/// <summary>
	/// Slot arrays may hold null entries, and every loop in this class skips them. Element 0 of
	/// weapons_active is the bomb (see ActivateBomb, IsBombReloading), and input handling starts at
	/// 1. Only side_planes[0] ever receives forwarded calls.
	/// </summary>
	public PlayerSpecialWeapon[] weapons_main ;
	public PlayerSpecialWeapon[] weapons_active ;
	public PlayerSpecialWeapon[] weapons_pasive ;
	public PlayerSpecialWeaponSidePlanes[] side_planes ;
	/// <summary>
	/// weapons_other are activated in InitWeapons but are not added to m_weapons, so FindWeapon,
	/// UpgradeWeapon and the other m_weapons loops never see them.
	/// </summary>
	public PlayerSpecialWeapon[] weapons_other ;

	public int 					price_coins = 0 ;
	public BillingItemType 		billing_item_type = BillingItemType.BIT_NONE ;
	
	/// <summary>
	/// Built at most once by InitWeaponsArray, in the order main, active, passive, side planes,
	/// with nulls dropped. It stays null when all four slots are empty, which makes
	/// InitWeaponsArray try again on the next call.
	/// </summary>
	private PlayerSpecialWeapon[] m_weapons ;
	/// <summary>
	/// Rank among the non-null main weapons, not a raw array index. For example, with main weapons
	/// [A, null, B], index 1 means B.
	/// </summary>
	private int 				  m_active_main_weapon_ix = 0 ;

	/// <summary>
	/// Filled by LoadStateWeapons and reset to null by LoadState.
	/// </summary>
	private	PlayerSpecialWeapon[] m_ret_val_weapons_array ;

	private	bool				  m_purchased = false ;

	/// <summary>
	/// Prefix of every saved key, for example "plane_v10_" + plane type + "_WST_MAIN_cnt". Changing
	/// it leaves keys saved under the old prefix unread.
	/// </summary>
	[System.NonSerialized]
	public static string s_save_state_name = "plane_v10_" ;

	// Use this for initialization
	public virtual void Start() {
        // InitPlaneModel also calls InitWeapons. The m_weapons guard stops a rebuild, but
        // InitWeapon runs again on each weapon.
        InitWeapons();
	}

	/// <summary>
	/// Needs player_controller.s_instance to exist. The wing trails are hidden here and shown only
	/// by StartPositionLerp.
	/// </summary>
	public virtual void InitPlaneModel()
	{
		if (wing_trail_left)
			wing_trail_left.gameObject.active = false;
		if (wing_trail_right)
			wing_trail_right.gameObject.active = false;

		////////////////////////////////////////////////////////////////////
		// update speed controller
		player_controller.s_instance.SetMaxSpeed( max_speed ) ;

		InitWeapons();

		// Resets only the local rotation; the position is left untouched.
		transform.localRotation = Quaternion.identity;

		///////////////////////////////////////////////////////////////////
		if (freeze_texture)
		{
			Shader.SetGlobalTexture("_FreezeTexGlobal", freeze_texture) ;
			Shader.EnableKeyword("LANVORA_FREEZE_LIGHT_ON");
		}
		else
			Shader.DisableKeyword("LANVORA_FREEZE_LIGHT_ON");
	}



	///////////////////////////////////////////////////////////////////
	public virtual void SaveState()
	{
		///////////////////////////////////////////////////////////////
		// iteractive weapons are not saved
	}

	/// <summary>
	/// Writes key_cnt with the slot length and key_ix_N with each weapon type, using SW_NONE for
	/// empty entries. A null or empty array writes nothing, so older keys stay as they were.
	/// </summary>
	private void SaveStateWeapons(PlayerSpecialWeapon[] _special_weapons, eWeaponSlotType _slot_type)
	{
		string key_name = s_save_state_name + plane_type + "_" + _slot_type ;
		int	   wi ;

		if (_special_weapons != null && _special_weapons.Length > 0)
		{
			PlayerPrefs.SetInt(key_name + "_cnt", _special_weapons.Length);

			for (wi = 0 ; wi < _special_weapons.Length ; wi++)
				PlayerPrefs.SetInt(key_name + "_ix_" + wi, _special_weapons[wi] ? (int)_special_weapons[wi].weapon_type : (int)eSpecialWeaponType.SW_NONE) ;
		}
	}

	public virtual void LoadState()
	{
		///////////////////////////////////////////////////////////////
		// iteractive weapons are not saved
		m_ret_val_weapons_array = null ;
	}

	/// <summary>
	/// Rebuilds a slot from the keys SaveStateWeapons writes, fetching each weapon from
	/// PlayerInventory. A missing count gives 0 and a null result. A missing index key reads as
	/// 666, which is not SW_NONE, so it still goes to the inventory lookup.
	/// </summary>
	private void LoadStateWeapons(eWeaponSlotType _slot_type)
	{
		string key_name = s_save_state_name + plane_type + "_" + _slot_type ;
 		int    weapons_count = PlayerPrefs.GetInt(key_name + "_cnt", 0) ;
		int	   wi ;

		m_ret_val_weapons_array = null ;

		if (weapons_count != 0)
		{
			m_ret_val_weapons_array = new PlayerSpecialWeapon[weapons_count] ;

			for (wi = 0 ; wi < weapons_count ; wi++)
			{
				eSpecialWeaponType		special_weapon_type ;

				special_weapon_type	= (eSpecialWeaponType)PlayerPrefs.GetInt(key_name + "_ix_" + wi, 666) ;

				if (special_weapon_type == eSpecialWeaponType.SW_NONE)
					m_ret_val_weapons_array[wi]	= null ;
				else
					m_ret_val_weapons_array[wi] = PlayerInventory.s_instance.GetWeapon(special_weapon_type, _slot_type) ;
			}
		}
	}

	///////////////////////////////////////////////////////////////////
	public virtual void ClearSavedState()
	{
		// Clears four slots; weapons_other has no saved keys to clear.
		PlayerPlaneModel other = this ;

		other.ClearSavedStateWeapons(weapons_main, eWeaponSlotType.WST_MAIN) ;
		other.ClearSavedStateWeapons(weapons_active, eWeaponSlotType.WST_ACTIVE) ;
		other.ClearSavedStateWeapons(weapons_pasive, eWeaponSlotType.WST_PASIVE) ;
		other.ClearSavedStateWeapons(side_planes, eWeaponSlotType.WST_SIDE_PLANES) ;
	}

	/// <summary>
	/// Removes key_cnt and the key_ix_N entries only for N below the current array length. A null
	/// or empty array removes nothing.
	/// </summary>
	private void ClearSavedStateWeapons(PlayerSpecialWeapon[] _special_weapons, eWeaponSlotType _slot_type)
	{
		string key_name = s_save_state_name + plane_type + "_" + _slot_type ;
		int    wi ;

		if (_special_weapons != null && _special_weapons.Length > 0)
		{
			PlayerPrefs.DeleteKey(key_name + "_cnt");

			for (wi = 0 ; wi < _special_weapons.Length ; wi++)
				PlayerPrefs.DeleteKey(key_name + "_ix_" + wi) ;
		}
	}

	/// <summary>
	/// Runs as a coroutine. Example with player_controller.s_lerp_len = 3: the trails appear at 0.5
	/// s with a 0.5 s trail length, start shrinking at 2.5 s, and are hidden at about 3.0 s.
	/// </summary>
	public virtual System.Collections.IEnumerator StartPositionLerp()
	{
        // Both trails are needed, because the steps below touch both without further checks.
        if (!wing_trail_left || !wing_trail_right)
            yield break ;

        yield return new WaitForSeconds(0.5f);

        wing_trail_left.gameObject.active = true ;
        wing_trail_left.time = 0.5f ;

        wing_trail_right.gameObject.active = true ;
        wing_trail_right.time = 0.5f ;

        yield return new WaitForSeconds(player_controller.s_lerp_len - 1.0f);

        // Trail time drops by Time.deltaTime each frame, from 0.5 down to zero, so the fade takes
        // about half a second whatever the frame rate.
        float trail_timer = 0.5f ;

        while (trail_timer > 0)
        {
            wing_trail_left.time = trail_timer ;

            wing_trail_right.time = trail_timer ;


            trail_timer	-= Time.deltaTime ;

            yield return null ;
        }

        wing_trail_left.gameObject.active = false ;
        wing_trail_right.gameObject.active = false ;
    }

	///////////////////////////////////////////////////////////////////////
	public virtual void InitWeapons()
	{
		// Weapons are only set up when at least one main, active, passive or side-plane weapon
		// exists. Otherwise even weapons_other stay inactive.
		InitWeaponsArray() ;

		if (m_weapons != null)
		{
			int		mi ;

			for (mi = 0 ; mi < m_weapons.Length ; mi++)
				if (m_weapons[mi])
					m_weapons[mi].InitWeapon() ;

			if (weapons_main != null)
			{
				// Clears the HUD main-weapon slot (id 666) before ActivateMainWeapon may fill it
				// with the next main weapon.
				if (player_controller.IsChildOfLocalPlayer(transform) && GuiHud.s_instance)
					GuiHud.s_instance.SetGuiWeapon(666, null) ;

				ActivateMainWeapon() ;
			}

			if (player_controller.IsChildOfLocalPlayer(transform) && 
				weapons_active != null &&
				GuiHud.s_instance)
			{
				// Clears HUD slots 0 to 4, then shows weapons_active[i] in HUD slot i from 1
				// upward, leaving the bomb out.
				for (mi = 0 ; mi < 5 ; mi++)
					GuiHud.s_instance.SetGuiWeapon(mi, null) ;

				for (mi = 1 ; mi < weapons_active.Length; mi++)	// skip bombs weapon
					GuiHud.s_instance.SetGuiWeapon(mi, weapons_active[mi]) ;
			}

			// Passive and other weapons are switched on right away, while active weapons wait for
			// input.
			if (weapons_pasive != null)
			{
				for (mi = 0 ; mi < weapons_pasive.Length; mi++)
					if (weapons_pasive[mi])
						weapons_pasive[mi].ActivateWeapon() ;
			}

			if (weapons_other != null)
			{
				for (mi = 0 ; mi < weapons_other.Length; mi++)
					if (weapons_other[mi])
						weapons_other[mi].ActivateWeapon() ;
			}
		}

	}

	/// <summary>
	/// Skipping nulls means positions in m_weapons don't match slot indices. CloneWeaponUpgrades
	/// relies on this merged order.
	/// </summary>
	public virtual void InitWeaponsArray()
	{
        if (m_weapons != null){
            return ;
        }

		int	mi ;

        System.Collections.Generic.List<PlayerSpecialWeapon> weapons_list = new System.Collections.Generic.List<PlayerSpecialWeapon>();

		if (weapons_main != null)
		{
			for (mi = 0 ; mi < weapons_main.Length; mi++)
				if (weapons_main[mi])
                    weapons_list.Add(weapons_main[mi]);
		}

		if (weapons_active != null)
		{
			for (mi = 0 ; mi < weapons_active.Length; mi++)
                if (weapons_active[mi]){
                    weapons_list.Add(weapons_active[mi]);
				}
		}

		if (weapons_pasive != null)
		{
			for (mi = 0 ; mi < weapons_pasive.Length; mi++)
				if (weapons_pasive[mi])
                    weapons_list.Add(weapons_pasive[mi]);
		}

		if (side_planes != null)
		{
			for (mi = 0 ; mi < side_planes.Length; mi++)
				if (side_planes[mi])
                    weapons_list.Add(side_planes[mi]);
		}

        if (weapons_list.Count != 0)
            m_weapons = weapons_list.ToArray();
	}

	/// <summary>
	/// Activates only the first weapon of that type. It does nothing if m_weapons hasn't been
	/// built, because unlike the queries below it doesn't build the array.
	/// </summary>
	public virtual void ActivateWeapon(eSpecialWeaponType _swt)
	{
		if (m_weapons == null){
			return ;
		}

		int mi;

        for (mi = 0; mi < m_weapons.Length; mi++)
        {
            if (m_weapons[mi] && m_weapons[mi].weapon_type == _swt) {
                m_weapons[mi].ActivateWeapon();
                break;
            }
        }
	}


	////////////////////////////////////////////////////////////////////////////
	public virtual void UpdateInternal()
	{
		///////////////////////////////////////////////////////////////////////
		// update side planes pos
        player_controller player = player_controller.GetPlayer(transform);

		// Takes the player's right vector, flattens it to the ground plane and normalises it, so
		// side planes keep a level spacing while the plane banks.
		Vector3 new_dir = player.GetPlayerTransform().right ;

		new_dir.y	= 0 ;
		new_dir.Normalize();
			
		// Rotates the direction about the vertical axis by the correction angle; 0.017453292
		// converts degrees to radians. Example: right (1,0,0) and 90° give sin 1 and cos 0, so the
		// new direction is (0,0,1).
		if (player_controller.s_perspective_correction && !PlayerSpecialWeapon.s_main_menu_preview)
		{
			float	sin, cos, x, z ;
			
 			sin = Mathf.Sin(0.017453292f * player.GetPerspectiveCorrectionEulerAngleY());
			cos = Mathf.Cos(0.017453292f * player.GetPerspectiveCorrectionEulerAngleY());
			x	= new_dir.x ;
			z	= new_dir.z ;
			
			new_dir.x = x * cos - z * sin ;
			new_dir.z = x * sin + z * cos ;
		}

		new_dir	*= 13.0f ; // 13 = side planes distance

		// The side planes sit 13 units to each side of the player, left at position minus the
		// offset and right at position plus it.
		UpdateSidePlanesPos(player.GetPlayerTransform().position - new_dir, player.GetPlayerTransform().position + new_dir);

		player_controller.s_instance.UpdateShadow();
	}

	/// <summary>
	/// Forwards only to side_planes[0], which moves both side planes.
	/// </summary>
	public virtual void UpdateSidePlanesPos(Vector3 _side_plane_left_pos, Vector3 _side_plane_right_pos)
	{
		if (side_planes != null && side_planes.Length > 0)
			side_planes[0].UpdateSidePlanesPos(_side_plane_left_pos, _side_plane_right_pos) ;
	}

	public virtual void UpdateSidePlanesRot(Quaternion _side_plane_left_rot, Quaternion _side_plane_right_rot)
	{
		if (side_planes != null && side_planes.Length > 0)
			side_planes[0].UpdateSidePlanesRot(_side_plane_left_rot, _side_plane_right_rot) ;
	}
	////////////////////////////////////////////////////////////////////////////



	///////////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////////////////
	public virtual void UpgradeWeapon(eBonusType bonus_type)
	{
		// Broadcasts the bonus to every weapon in m_weapons. This does not build the array, so it
		// does nothing before InitWeaponsArray has run.
		if (m_weapons == null)
			return ;

		int		mi ;

		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi])
				m_weapons[mi].UpgradeWeapon(bonus_type) ;

	}

	public virtual void HandleInput()
	{
		int weapons_active_length = weapons_active == null ? 0 : weapons_active.Length;
		// Active index ai listens to input slot ai-1, so index 1 answers the first special weapon
		// key. The break statements mean only the first pressed weapon is handled in a call.
		for(int ai = 1 ; ai < weapons_active_length ; ai++) {
			PlayerSpecialWeapon wpn = weapons_active[ai];
			if (wpn && 
                wpn.slot_type == eWeaponSlotType.WST_ACTIVE &&
                InputMy.GetSpecialWeaponKey((eWeaponSlotInput)(ai-1))) {
                // In the tutorial, only the tail-gunner and super-cannon actions respond. Other
                // presses are ignored.
                if (globals.s_tutorial){
                    if (player_controller.s_instance.GetTutorialAction() == TutorialActionType.TA_TAIL_GUNNER &&
                        wpn.weapon_type == eSpecialWeaponType.SW_TAIL_GUNNER){
                        // For the tail-gunner step the weapon is not activated. The step is marked
                        // done and one ammo is removed.
                        player_controller.s_instance.SetTutorialActionDone(true);
                        wpn.AddAmmo(-1);
                        break;
                    }
                    else if (player_controller.s_instance.GetTutorialAction() == TutorialActionType.TA_SUPER_CANON &&
                            ai == 1 && wpn.IsActivable()){
                        ActivateOneSlotWeapon(ai, weapons_active);
                        break;
                    }
                } else if (wpn.IsActivable() && player_controller.s_instance.IsAlive() && !player_controller.s_instance.IsAnimated())
				{
					ActivateOneSlotWeapon(ai, weapons_active) ;
					
                    // In co-op, the same active index is also fired on player 2's plane, except
                    // for the tail gunner.
                    if (VelvoNia.GlobalEx.s_coop && player_controller.s_instance_player_2 && wpn.weapon_type != eSpecialWeaponType.SW_TAIL_GUNNER)
                    {
                        player_controller.s_instance_player_2.GetActivePlaneModel().ActivateOneSlotWeapon(ai, player_controller.s_instance_player_2.GetActivePlaneModel().weapons_active) ;
                    }
					break;
				}
			}
		}

		// The weapon-switch key cycles main weapons only when the main slot has more than one
		// entry. ActivateNextMainWeapon also needs at least two non-null entries.
		if (InputMy.GetSpecialWeaponKey(eWeaponSlotInput.WSI_WEAPON_1_2) && weapons_main != null && weapons_main.Length > 1)
			ActivateNextMainWeapon() ;

		//////////////////////////////////////////////////////////////////////
		//Debug Code
		if (globals.s_debug)
		{
			if (weapons_main != null && weapons_main.Length > 0 && weapons_main[0])
			{
				// Debug keys 0 and 9 raise or lower the first main weapon's upgrade within 0 to
				// max_upgrade, then refresh the weapon and the super-weapon damage.
				if (Input.GetKeyDown(KeyCode.Alpha0))
				{
					if (weapons_main[0].upgrade < weapons_main[0].max_upgrade)
					{
						weapons_main[0].upgrade ++ ;

						weapons_main[0].UpdateWeaponByUpgrade() ;

						DamageManager.InitSuperWeaponDamage();
					}
				}
				else if (Input.GetKeyDown(KeyCode.Alpha9))
				{
					if (weapons_main[0].upgrade > 0)
					{
						weapons_main[0].upgrade -- ;

						weapons_main[0].UpdateWeaponByUpgrade() ;

						DamageManager.InitSuperWeaponDamage();
					}
				}
			}
		}
	}

	public virtual void ActivateNextMainWeapon()
	{
		///////////////////////////////////////////////////////////////////
		if (weapons_main != null && weapons_main.Length > 1)
		{
			int		wpi ;

			//compute active main weapons
			int			active_weapons = 0 ;

			for (wpi = 0 ; wpi < weapons_main.Length ; wpi++)
				if (weapons_main[wpi])
					active_weapons ++ ;

			if (active_weapons > 1)
			{
				// Wraps over the non-null count. Example: [A, null, B] gives a count of 2, so the
				// index goes 0, 1, 0.
				m_active_main_weapon_ix = (m_active_main_weapon_ix + 1) % active_weapons ;

				ActivateMainWeapon() ;
			}
		}
	}

	/// <summary>
	/// Picks the first non-null main weapon that is not SW_CANNON_CORSAIR. If there is none, index
	/// 0 is used, which is the first non-null entry.
	/// </summary>
	public virtual void ActivateFirstSpecificMainWeapon()
	{
		/////////////////////////////////////////////////////////////////
		if (weapons_main != null && weapons_main.Length > 0)
		{
			//search for non cannon weapons
			m_active_main_weapon_ix = 0 ;

			// it is sure that there is at least one main weapon at this point
			int	ai = 0 ;
			
			for (int wi = 0 ; wi < weapons_main.Length ; wi ++)
				if (weapons_main[wi])
				{
					if (weapons_main[wi].weapon_type != eSpecialWeaponType.SW_CANNON_CORSAIR)
					{
						m_active_main_weapon_ix = ai ;
						
						ActivateMainWeapon();
						
						return ;
					}
					
					// ai counts only non-null entries, matching the rank meaning of
					// m_active_main_weapon_ix.
					ai ++;
				}
			
			ActivateMainWeapon();
		}
	}

	
	public virtual void DeactivateAllWeapons()
	{
		// Builds the array on demand, as do the queries and ratio setters below. If no weapon
		// exists at all, the call does nothing.
		if (m_weapons == null)
		{
			InitWeaponsArray() ;

			if (m_weapons == null)
				return ;
		}

		int		mi ;

		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi])
				m_weapons[mi].DeactivateWeapon() ;

		DeactivateSideWeapons();
	}

	public virtual void DeactivateAllWeaponsExcept(eSpecialWeaponType _weapon_type_except)
	{
		if (m_weapons == null)
		{
			InitWeaponsArray() ;

			if (m_weapons == null)
				return ;
		}

		int		mi ;

		// Leaves every weapon of the excepted type alone, but the side weapons are still
		// deactivated afterwards.
		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi] && m_weapons[mi].weapon_type != _weapon_type_except)
				m_weapons[mi].DeactivateWeapon() ;

		DeactivateSideWeapons();
	}

	public virtual PlayerSpecialWeapon FindWeapon(eSpecialWeaponType _weapon_type)
	{
		if (m_weapons == null)
		{
			InitWeaponsArray() ;

			if (m_weapons == null)
				return null ;
		}

		int		mi ;

		// Returns the first match in merged order: main, then active, passive and side planes.
		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi] && m_weapons[mi].weapon_type == _weapon_type)
				return m_weapons[mi] ;

		return null ;
	}

	///////////////////////////////////////////////////////////////////////
	// main weapons
	public virtual void ActivateMainWeapon()
	{
		// An empty or null main slot skips straight to the side-weapon step, so side weapon 1 is
		// switched on even then.
		if (weapons_main != null && weapons_main.Length > 0)
		{
			if (weapons_main.Length > 1)
			{
			    int		wpi ;

			    //compute active main weapons
			    int 		iter;
			    int			active_weapons = 0 ;

			    for (wpi = 0 ; wpi < weapons_main.Length ; wpi++)
				    if (weapons_main[wpi])
					    active_weapons ++ ;

			    // With two or more non-null weapons, the one whose rank equals
			    // m_active_main_weapon_ix is switched on and the rest off. If the index is not
			    // below the count, every main weapon ends up off.
			    if (active_weapons > 1)
			    {
				    // The HUD shows the weapon the next switch would choose. Example: with 3
				    // weapons and index 2, the third is active and the first is shown.
				    int active_main_next = (m_active_main_weapon_ix + 1) % active_weapons ;

				    // activate main weapon
				    iter = 0 ;
				    for (wpi = 0 ; wpi < weapons_main.Length ; wpi++)
					    if (weapons_main[wpi])
					    {
						    weapons_main[wpi].ActivateWeapon(iter == m_active_main_weapon_ix) ;

                            if (GuiHud.s_instance && iter == active_main_next)
                                GuiHud.s_instance.SetGuiWeapon(666, weapons_main[wpi]) ;

						    iter ++ ;
					    }
			    }
			    else{
					// With only one non-null weapon, raw index 0 is used, and it is activated only
					// if that entry is non-null.
					if (weapons_main[0])
						weapons_main[0].ActivateWeapon(true) ;
				}
			}
			else{
				if (weapons_main[0])
					weapons_main[0].ActivateWeapon(true) ;
			}
		}

		ActivateSideWeapon1(true);
		ActivateSideWeapon2(false);
	}

	public virtual void ActivateMainOrEventWeapon()
	{
	    // A playing event that names a weapon takes precedence over the normal main weapon.
	    if (Achievements.s_event_playing != null &&
		    Achievements.s_event_playing.weapon_type != eSpecialWeaponType.SW_NONE)
		    	ActivateEventWeapon(Achievements.s_event_playing.weapon_type) ;
	    else
		    ActivateMainWeapon() ;
	}

	public virtual void DeactivateMainWeapon()
	{
		//////////////////////////////////////////////////////////////////////
		if (weapons_main != null && weapons_main.Length > 0)
		{
 			int		wpi ;

			// Switches every main weapon and side weapon 1 off. Side weapon 2 is left as it was.
			for (wpi = 0 ; wpi < weapons_main.Length ; wpi++)
				if (weapons_main[wpi])
					weapons_main[wpi].ActivateWeapon(false) ;
		}

		ActivateSideWeapon1(false) ;
	}

	////////////////////////////////////////////////////////////////////////
	// side weapons
	public virtual void ActivateSideWeapon1(bool _activate)
	{
		/////////////////////////////////////////////////////
		if (side_planes != null && side_planes.Length > 0)
			side_planes[0].ActivateSideWeapon1(_activate) ;
	}

	public virtual void ActivateSideWeapon2(bool _activate)
	{
		/////////////////////////////////////////////////////
		if (side_planes != null && side_planes.Length > 0)
			side_planes[0].ActivateSideWeapon2(_activate) ;
	}
	
	public virtual void DeactivateSideWeapons()
	{
		/////////////////////////////////////////////////////
		if (side_planes != null && side_planes.Length > 0)
			side_planes[0].DeactivateSideWeapons() ;
	}
	
	public virtual void SetSidePlanesAnimatedTransform(Transform _animated_transform, bool _left_side)
	{
		/////////////////////////////////////////////////////
		if (side_planes != null && side_planes.Length > 0)
			side_planes[0].SetSidePlanesAnimatedTransform(_animated_transform, _left_side) ;
	}
	
	public virtual void ActivateSidePlanes(bool _activate)
	{
		/////////////////////////////////////////////////////
		if (side_planes != null && side_planes.Length > 0)
		{
			if (_activate)
				side_planes[0].ActivateWeapon() ;
			else
				side_planes[0].DeactivateWeapon() ;
		}
	}

	/// <summary>
	/// Only the left side plane is notified, and only while its GameObject is active.
	/// </summary>
	public virtual void SidePlanesOnBombFire()
	{
		if (side_planes != null && side_planes.Length > 0)
			if (side_planes[0].side_plane_left && side_planes[0].side_plane_left.active)
				side_planes[0].side_plane_left.OnBombFire() ;
	}

	////////////////////////////////////////////////////////////////////////
	public virtual void ActivateOneSlotWeapon(int _weapon_ix, PlayerSpecialWeapon[] _special_weapons)
	{
		int		ai ;
		// Activates exactly one entry and deactivates every other non-null entry in the given
		// array. Called with weapons_active, this also deactivates the bomb at index 0. An
		// out-of-range index leaves all entries off.
		int		weapons_length	= (_special_weapons == null)?(0):(_special_weapons.Length) ;

		for(ai = 0 ; ai < weapons_length ; ai ++)
		{
			PlayerSpecialWeapon wpn = _special_weapons[ai] ;

			if (wpn)
			{
				if (ai == _weapon_ix)
				{
					wpn.ActivateWeapon() ;
					
					GuiHud.HideWeaponSelectionDynamic();
				}
				else
					wpn.DeactivateWeapon() ;
			}
		}

	}

	public virtual void ActivateShieldWeapon()
	{
		if (weapons_active == null)
			return ;

		for(int ai = 0 ; ai < weapons_active.Length ; ai ++)
		{
			PlayerSpecialWeapon wpn = weapons_active[ai] ;

			// Handles every inactive shield in the active slot; shields that are already running
			// are left alone.
			if (wpn != null && wpn.weapon_type == eSpecialWeaponType.SW_SHIELD && !wpn.IsWeaponActive())
			{
				// Below max ammo, one ammo is added before activation. At max, activation comes
				// first and the ammo is added afterwards.
				if (wpn.GetAmmo() < wpn.GetMaxAmmo())
				{
					wpn.AddAmmo(1);
					wpn.ActivateWeapon() ;
				}
				else
				{
					wpn.ActivateWeapon() ;
					wpn.AddAmmo(1) ;
				}
			}
		}
	}

	public virtual void ActivateEventWeapon(eSpecialWeaponType _weapon_type)
	{
		 // 1000 seconds is the long attack time used for event weapons.
		 ActivateEventWeapon(_weapon_type, 1000.0f) ;// infinity
	}

	public virtual void ActivateEventWeapon(eSpecialWeaponType _weapon_type, float _special_weapon_attack_time)
	{
		if (m_weapons == null)
			return ;

		// SW_MAIN_CANNON stands for this plane's first main weapon. The concrete type is written
		// back into the playing event, so Achievements.s_event_playing must be non-null on this
		// path.
		if (_weapon_type == eSpecialWeaponType.SW_MAIN_CANNON   &&
			weapons_main != null && 
			weapons_main.Length > 0   &&
			weapons_main[0] != null)
		{
			_weapon_type = weapons_main[0].weapon_type ;
			Achievements.s_event_playing.weapon_type = _weapon_type ;
		}
		
		int		mi ;

		PlayerSpecialWeapon wpn = FindWeapon(_weapon_type) ;

		// Every weapon in m_weapons is switched off, except side planes, which are switched on
		// unless the event forbids them. The chosen weapon is then turned on below.
		bool	allow_side_planes	= !Achievements.HasPlayingEventFlag(EventFlag.EF_NO_SIDE_PLANES) ;

		/////////////////////////////////////////////////////////////////////
		// deactivate all other weapons
		for (mi = 0 ; mi < m_weapons.Length ; mi++)
		{
			PlayerSpecialWeapon get_wpn = m_weapons[mi] ;

			if (get_wpn != null)
				if (get_wpn.slot_type == eWeaponSlotType.WST_SIDE_PLANES && allow_side_planes != false) m_weapons[mi].ActivateWeapon() ;
 				else
					m_weapons[mi].DeactivateWeapon() ;
		}


		if (wpn)
		{
			// An active-slot weapon gets the event attack time with super damage off.
			// Invulnerability is turned off too, except for the tail gunner. Ammo is handled as in
			// ActivateShieldWeapon.
			if (wpn.slot_type == eWeaponSlotType.WST_ACTIVE)
			{
				wpn.SetAttackTime(_special_weapon_attack_time);

				wpn.SetSuperDamage(false);

				if (wpn.weapon_type != eSpecialWeaponType.SW_TAIL_GUNNER)
					wpn.SetPlayerInvulnerable(false) ;

				if (wpn.GetAmmo() < wpn.GetMaxAmmo())
				{
					wpn.AddAmmo(1);
					wpn.ActivateWeapon() ;
				}
				else
				{
					wpn.ActivateWeapon() ;
					wpn.AddAmmo(1) ;
				}
			}
			else
				wpn.ActivateWeapon() ;
		}
	}

	/// <summary>
	/// Reports on the first weapon of that type. Returns false when no weapon of that type exists.
	/// </summary>
	public virtual bool IsWeaponReloading(eSpecialWeaponType _swt)
	{
		if (m_weapons == null)
		{
			InitWeaponsArray() ;

			if (m_weapons == null)
				return false ;
		}

		int		mi ;

		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi] && m_weapons[mi].weapon_type == _swt)
				return m_weapons[mi].IsWeaponReloading() ;

		return false ;
	}

	/// <summary>
	/// Reads element 0, the bomb. When weapons_active is non-null it must have at least one
	/// element, or indexing throws.
	/// </summary>
	public virtual bool IsBombReloading()
	{
		return (weapons_active != null && weapons_active[0] && weapons_active[0].IsWeaponReloading()) ;

	}

	public virtual void ActivateBomb()
	{
		if (weapons_active != null && weapons_active[0])
			weapons_active[0].ActivateWeapon() ;
	}




	///////////////////////////////////////////////////////////////////////
	public virtual bool IsWeaponActive(eSpecialWeaponType _swt)
	{
		if (m_weapons == null)
		{
			InitWeaponsArray() ;

			if (m_weapons == null)
				return false ;
		}

		int		mi ;

		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi] && m_weapons[mi].weapon_type == _swt)
				return m_weapons[mi].IsWeaponActive() ;

		return false ;
	}

	///////////////////////////////////////////////////////////////////////
	public virtual PlayerSpecialWeapon[] GetSlotWeapons(eWeaponSlotType _slot_type)
	{
		switch(_slot_type)
		{
		case eWeaponSlotType.WST_ACTIVE:		return weapons_active ;
		case eWeaponSlotType.WST_PASIVE:		return weapons_pasive ;
		case eWeaponSlotType.WST_MAIN:			return weapons_main ;
		case eWeaponSlotType.WST_SIDE_PLANES:	return side_planes ;
		case eWeaponSlotType.WST_OTHER:			return weapons_other ;
		}

		return null ;
	}


	/////////////////////////////////////////////////////////////////////
	public virtual bool IsPurchased()
	{
 		// Checks four things in order: the free-plane event flag, no billing item, an owned
 		// persistent reward, and a zero price. The first one that holds makes the plane count as
 		// purchased.
 		if (Achievements.HasPlayingEventFlag(EventFlag.EF_FREE_PLANE))
			return true ;

		BillingItem bi = BillingSystem.GetItem(billing_item_type) ;
		if (!bi)
			return true ;

		if (Reward.HasPersistentReward(bi.GetFirstRewardType()))
			return true ;

		return bi.price == 0 ;
	}

	public virtual void Purchase()
	{
		// Only sets the flag; IsPurchased does not read m_purchased.
		m_purchased	= true ;
	}

	///////////////////////////////////////////////////////////////////////
	public virtual void SetBulletsSpeedRatio(float _bullets_speed_ratio)
	{
		// The ratio goes to every weapon in m_weapons, and the fire-rate setter below does the
		// same. Main, active, passive and side-plane weapons are included, weapons_other are not.
		if (m_weapons == null)
		{
			InitWeaponsArray() ;
			
			if (m_weapons == null)
				return ;
		}
		
		int		mi ;
		
		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi])
				m_weapons[mi].SetBulletsSpeedRatio(_bullets_speed_ratio) ;
	}

	public virtual void SetBulletsFirerateRatio(float _bullets_firerate_ratio)
	{
		if (m_weapons == null)
		{
			InitWeaponsArray() ;
			
			if (m_weapons == null)
				return ;
		}
		
		int		mi ;
		
		for (mi = 0 ; mi < m_weapons.Length ; mi++)
			if (m_weapons[mi])
				m_weapons[mi].SetBulletsFirerateRatio(_bullets_firerate_ratio) ;
	}

	///////////////////////////////////////////////////////////////////
	public virtual VelvoNia.Objects.GameDataItem Serialize()
	{
		// Writes only armor and the three attack-power values under the plane type's name. Any
		// exception is logged and null is returned.
		try
		{
			VelvoNia.Objects.GameDataItem	ret_val	= new VelvoNia.Objects.GameDataItem() ;

			ret_val.Key									= plane_type.ToString();
			
			ret_val.Values								= new System.Collections.Generic.Dictionary<string, object>();
			ret_val.Values["armor"]						= armor ;
			ret_val.Values["attack_power_min"]			= attack_power_min ;
			ret_val.Values["attack_power_max"]			= attack_power_max ;
			ret_val.Values["attack_power_gui"]			= attack_power_gui ;
			
			return ret_val ;
		}
		catch (System.Exception exc)
		{
			VelvoNia.Helpers.Logger.LogException(exc);
			
			return null ;
		}
	}
	
	public virtual void Deserialize(VelvoNia.Objects.GameDataItem _game_data_item)
	{
		try
		{
			// Keys are read in order, so a missing required key throws after the earlier fields
			// are already set. The exception is logged, and the remaining fields keep their old
			// values. armor_gui is the only optional key.
			armor				= System.Convert.ToSingle(_game_data_item.Values["armor"]) ;
			if (_game_data_item.Values.ContainsKey("armor_gui"))
				armor_gui		= System.Convert.ToSingle(_game_data_item.Values["armor_gui"]) ;
			attack_power_min	= System.Convert.ToSingle(_game_data_item.Values["attack_power_min"]) ;
			attack_power_max	= System.Convert.ToSingle(_game_data_item.Values["attack_power_max"]) ;
			attack_power_gui	= System.Convert.ToSingle(_game_data_item.Values["attack_power_gui"]) ;
		}
		catch (System.Exception exc)
		{
			VelvoNia.Helpers.Logger.LogException(exc);
		}
	}

	///////////////////////////////////////////////////////////////////
	public virtual PlayerSpecialWeapon[] GetAllWeapons()
	{
		// The cached merged array, which is null before InitWeaponsArray has found any weapon.
		return m_weapons ;
	}

	public virtual void CloneWeaponUpgrades(PlayerSpecialWeapon[] _source_weapons)
	{
		// Pairs weapons by position in the merged order, so both lists need the same slot layout.
		// m_weapons and _source_weapons must be non-null, and extra entries on either side are
		// skipped.
		for (int i = 0 ; i < m_weapons.Length ; i++)
			if (m_weapons[i] && _source_weapons.Length > i && _source_weapons[i])
			{
				m_weapons[i].upgrade	= _source_weapons[i].upgrade ;

				m_weapons[i].SetUpgradeEventHack(_source_weapons[i].GetUpgradeEventHack());

				if (m_weapons[i].slot_type == eWeaponSlotType.WST_SIDE_PLANES)
					m_weapons[i].SetSidePlanesFormation(_source_weapons[i].GetSidePlanesFormation()) ;

				// Refreshes the weapon's stats from the copied upgrade level and, for side planes,
				// the copied formation.
				m_weapons[i].UpdateWeaponByUpgrade() ;
			}
	}
}
