/*
 * Decides which pickup to emit when gameplay asks for a bonus, and where on screen it lands. Awake
 * registers the static instance and calls Init, which loads per-mission budgets through
 * AssignFromBonusInfo and turns each budget into a spacing distance over the level length.
 * SpawnBonus spends those budgets: it maps coin requests to denominations, and turns other
 * requests into a choice among health, weapon, life, coins or points. That choice is driven by the
 * distance left to the end position, player state and a cooldown counter. Boss rewards go through
 * SpawnMultiBonusCR, which scatters pickups over several frames while spawning is switched on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BonusManager: MonoBehaviour
{
    public BonusManagerInfo  easy_difficulty;
    public BonusManagerInfo  medium_difficulty;
    public BonusManagerInfo  hard_difficulty;
	
	/// <summary>
	/// Remaining budgets that SpawnBonus decrements. The coin fields count coins and drop by 10,
	/// 50, 100 or 200 per pickup; the other fields count pickups.
	/// </summary>
	public int	health_cnt;
	public int	life_cnt;
	public int	weapon_cnt;
	public int	coins_cnt;
	public int	sw_rockets_cnt;
	public int	sw_timewarp_cnt;
	public int	sw_lighting_cnt;
	public int	sw_shield_cnt;
    /// <summary>
    /// Percent chance that a boss-10 reward is a gem rather than 200 coins. At 100 or more, that
    /// many minus 100 gems are emitted, with at least one; for example, 103 gives 3.
    /// </summary>
    public int  gem_percent_propability = 25;
	public int	ground_coins_cnt;

    /// <summary>
    /// Spacing in world units per unit of budget, set by Init, and zero when the budget is zero. A
    /// kind is eligible only while the remaining distance is below its spacing times its remaining
    /// budget.
    /// </summary>
    float    	m_health_spawn_dist;
    float    	m_life_spawn_dist;
    float    	m_weapon_spawn_dist;
    float    	m_coins_spawn_dist;
    float    	m_sw_rockets_spawn_dist;
    float    	m_sw_timewarp_spawn_dist;
    float    	m_sw_lighting_spawn_dist;
    float    	m_sw_shield_spawn_dist;
	float		m_ground_coins_spawn_dist;
																								
    /// <summary>
    /// Z of this object at Init. The remaining distance is this value minus the camera z, clamped
    /// at zero.
    /// </summary>
    float		m_end_pos_z;
    bool		m_spawn_enabled = true;
    /// <summary>
    /// Cooldown for health, weapon and life, which need it at 1 or less and reset it to 2. Each
    /// random coin or points spawn lowers it by one, so the first random spawn can never be special
    /// and specials are separated by at least one coin or points spawn.
    /// </summary>
    int			m_spawned_cnt = 2;
	
    float		m_dist;

    /// <summary>
    /// -1 means normal health rules. A positive value is a separate health allowance used instead
    /// of health_cnt, with a lower health threshold, and it also caps coin rolls.
    /// </summary>
    int			m_special_health_spawn_cnt = -1;
	
	[System.NonSerialized]
	public static BonusManager s_instance;

    public virtual void Awake()
    {
        // Whichever manager wakes last becomes the instance.
        s_instance = this;
        // The level length is the z gap from the main camera to this object.
        Init( this.transform.position.z, this.transform.position.z - Camera.main.transform.position.z);
    }

    public virtual void Init( float _end_pos_z, float _dist)
    {
        m_end_pos_z = _end_pos_z;
        m_dist = _dist;

        // When a mission part is active, its budgets replace the inspector values; otherwise the
        // inspector values stay.
        MissionPartData mission_part_info = Missions.GetActiveMissionPartData();
        if( mission_part_info != null)
            AssignFromBonusInfo( mission_part_info.spawn_bonus);

        // Weapon and life are zeroed here, so their spacings are zero and their branches in
        // SpawnBonus cannot be chosen.
        weapon_cnt = 0;
        life_cnt = 0;
        // Example: m_dist 1100 and health_cnt 4 give (1100-100)/4 = 250, so the first health
        // pickup becomes eligible once fewer than 1000 units remain.
        m_health_spawn_dist = health_cnt == 0 ? 0: (m_dist - 100.0f) / health_cnt;
        m_life_spawn_dist = life_cnt == 0 ? 0: (m_dist - 750.0f) / life_cnt;
        m_weapon_spawn_dist = weapon_cnt == 0 ? 0: (m_dist - 100.0f) / weapon_cnt;
        m_sw_rockets_spawn_dist = sw_rockets_cnt == 0 ? 0: (m_dist * 0.9f) / sw_rockets_cnt;
        m_sw_lighting_spawn_dist = sw_lighting_cnt == 0 ? 0: (m_dist * 0.9f) / sw_lighting_cnt;
        m_sw_shield_spawn_dist = sw_shield_cnt == 0 ? 0: (m_dist * 0.9f) / sw_shield_cnt;
        m_sw_timewarp_spawn_dist = sw_timewarp_cnt == 0 ? 0: (m_dist * 0.9f) / sw_timewarp_cnt;
        // Coin spacing is per coin: m_dist 2000 with 500 coins gives 4 units per coin.
        m_coins_spawn_dist = coins_cnt == 0 ? 0: (m_dist) / coins_cnt;
		m_ground_coins_spawn_dist = ground_coins_cnt == 0 ? 0: m_dist / ground_coins_cnt;
	}

    /// <summary>
    /// Copies mission budgets. Life and weapon are set to zero rather than copied.
    /// </summary>
    public virtual void AssignFromBonusInfo( BonusManagerInfo _bonus_info)
    {
        health_cnt = _bonus_info.health_cnt;
        life_cnt = 0;
        weapon_cnt = 0;
        coins_cnt = _bonus_info.coins_cnt;
        sw_rockets_cnt = _bonus_info.sw_rockets_cnt;
        sw_timewarp_cnt = _bonus_info.sw_timewarp_cnt;
        sw_lighting_cnt = _bonus_info.sw_lighting_cnt;
        sw_shield_cnt = _bonus_info.sw_shield_cnt;
        ground_coins_cnt = _bonus_info.ground_coins_cnt;
		gem_percent_propability = _bonus_info.gem_percent_propability;
    }

	static public void ClearStaticData()
	{
		s_instance = null;
	}

	/// <summary>
	/// Re-enables spawning first, because SpawnBonus returns early while disabled. After the nested
	/// coroutine finishes, spawning is disabled again until OnBonusSpawnEnable is called.
	/// </summary>
	public virtual IEnumerator SpawnBossBonus( GameObject _sender)
    {
        m_spawn_enabled = true;

        Vector3 spawn_pos = new Vector3();
        // Without a sender, the spawn point is where the camera's forward ray meets the player
        // plane, pushed 20 units further along the horizontal forward direction, or the world
        // origin if the ray misses.
        if( _sender)
            spawn_pos = _sender.transform.position;
        else
        {
            Ray ray = new Ray();
            ray.origin  = camera_movement.s_camera_pos;
            ray.direction = camera_movement.s_camera_transform.forward;

	        var isect_dist = 0.0f;
            if( player_controller.s_player_plane.Raycast( ray, out isect_dist))
            {
                spawn_pos = ray.GetPoint(isect_dist);
                Vector3 dir_xz = camera_movement.s_camera_transform.forward;
				// Zeroing y keeps the 20-unit push level with the plane.
				dir_xz.y = 0.0f;
                spawn_pos += dir_xz.normalized * 20;
            }
            else
                spawn_pos = Vector3.zero;
        }

        player_controller.s_instance.OnAddScore(200);
        yield return StartCoroutine( SpawnMultiBonusCR( eBonusType.BONUS_BOSS_10, spawn_pos));
        OnBonusSpawnDisable();
	}

	public virtual void SpawnMultiBonus( eBonusType bonus_type, Vector3 spawn_pos)
	{
        StartCoroutine( SpawnMultiBonusCR( bonus_type, spawn_pos));
	}

	public virtual IEnumerator SpawnMultiBonusCR( eBonusType bonus_type, Vector3 spawn_pos)
	{
		// Boss-10 pickups pass ignore_coins_cnt as true, so they neither draw from nor depend on
		// the coin budget.
		if( bonus_type == eBonusType.BONUS_BOSS_10 )
        {
			if( gem_percent_propability >= 100 )
			{
				int gem_cnt = Mathf.Max( 1, gem_percent_propability - 100 );
				for( int i = 0; i < gem_cnt; i++ )
					SpawnBonus( eBonusType.BONUS_GEM, new Vector3(spawn_pos.x + Random.Range(-15, 15), spawn_pos.y, spawn_pos.z + Random.Range(-15, 15)), false, true);
			}
			else if( Random.RandomRange(0, 100) < gem_percent_propability )
				SpawnBonus( eBonusType.BONUS_GEM, spawn_pos, false, true);
			else
				SpawnBonus( eBonusType.BONUS_COIN_200, spawn_pos, false, true);
        }
        else
			SpawnBonus( eBonusType.BONUS_COIN_200, spawn_pos, false, false);


		// BONUS_BOSS_5 gives 4 extra pickups in arcade and 2 otherwise; any other type gives 7.
		int bonus_cnt = bonus_type == eBonusType.BONUS_BOSS_5 ? (globals.IsArcade() ? 4 : 2) : 7;

		for( int i = 0; i < bonus_cnt; i++ )
		{
			// Alternates star and 100-coin pickups starting with a star, so 7 gives 4 stars and 3
			// coins. SpawnBonus converts the stars into random picks.
			SpawnBonus( ((i % 2) == 0)? eBonusType.BONUS_STAR: eBonusType.BONUS_COIN_100, new Vector3(spawn_pos.x + Random.Range(-15, 15), spawn_pos.y, spawn_pos.z + Random.Range(-15, 15)), false, bonus_type == eBonusType.BONUS_BOSS_10);
	        // Emits one pickup per frame.
	        yield return null;
		}
        
	}

    public virtual void OnBonusSpawnDisable()
    {
        m_spawn_enabled = false;
    }

    public virtual void OnBonusSpawnEnable()
    {
        m_spawn_enabled = true;
    }

    /// <summary>
    /// Resolves the request to a concrete type, spending budgets as it goes. Coin requests become
    /// denominations, gems pass through, and anything else becomes BONUS_RANDOM and is then chosen
    /// by priority. Finally it projects the position onto the visible play area and emits the
    /// pickup through BonusParticler.
    /// </summary>
    public virtual void SpawnBonus( eBonusType bonus_type, Vector3 spawn_pos, bool ground_bonus, bool ignore_coins_cnt)
    {
        if( !m_spawn_enabled )
            return;

        int coins = 10;
		// Ground coin requests are honoured only while more than 10 ground coins remain. Otherwise
		// they fall through and become random picks, with ground_bonus as the caller passed it.
		if( ground_coins_cnt > 10 &&
			( bonus_type == eBonusType.BONUS_GROUND_COIN_200 ||
			  bonus_type == eBonusType.BONUS_GROUND_COIN_100 ||
			  bonus_type == eBonusType.BONUS_GROUND_COIN_50 ||
			  bonus_type == eBonusType.BONUS_GROUND_COIN_10 ))
		{
			ground_bonus = true;
	    	if( bonus_type == eBonusType.BONUS_GROUND_COIN_200 ) coins = 200;
	    	else if( bonus_type == eBonusType.BONUS_GROUND_COIN_100 ) coins = 100;
	    	else if( bonus_type == eBonusType.BONUS_GROUND_COIN_50 ) coins = 50;
	       	// Clamps to the remaining budget. For example, a 200 request with 120 left gives
	       	// BONUS_COIN_100 and leaves 20.
	       	coins = Mathf.Min( ground_coins_cnt, coins );

            if( coins >= 200)
            {
                bonus_type = eBonusType.BONUS_COIN_200;
                ground_coins_cnt -= 200;
            }
            else if( coins >= 100)
            {
                bonus_type = eBonusType.BONUS_COIN_100;
                ground_coins_cnt -= 100;
            }
            else if( coins >= 50)
            {
                bonus_type = eBonusType.BONUS_COIN_50;
                ground_coins_cnt -= 50;
            }
            else
            {
                bonus_type = eBonusType.BONUS_COIN_10;
                ground_coins_cnt -= 10;
            }
        }
        else if( (coins_cnt > 10 || ignore_coins_cnt) &&
                 (bonus_type == eBonusType.BONUS_COIN_200 ||
                  bonus_type == eBonusType.BONUS_COIN_100 ||
                  bonus_type == eBonusType.BONUS_COIN_50 || 
                  bonus_type == eBonusType.BONUS_COIN_10)
                )
        {
	    	if( bonus_type == eBonusType.BONUS_COIN_200 ) coins = 200;
	    	else if( bonus_type == eBonusType.BONUS_COIN_100 ) coins = 100;
	    	else if( bonus_type == eBonusType.BONUS_COIN_50 ) coins = 50;
            // With ignore_coins_cnt set, the requested denomination is used as-is and nothing is
            // deducted.
            if( !ignore_coins_cnt)
    	       	coins = Mathf.Min( coins_cnt, coins );
            
            if( coins >= 200)
            {
                bonus_type = eBonusType.BONUS_COIN_200;
                if( !ignore_coins_cnt)
                    coins_cnt -= 200;
            }
            else if( coins >= 100)
            {
                bonus_type = eBonusType.BONUS_COIN_100;
                if( !ignore_coins_cnt)
                    coins_cnt -= 100;
            }
            else if( coins >= 50)
            {
                bonus_type = eBonusType.BONUS_COIN_50;
                if( !ignore_coins_cnt)
                    coins_cnt -= 50;
            }
            else
            {
                bonus_type = eBonusType.BONUS_COIN_10;
                if( !ignore_coins_cnt)
                    coins_cnt -= 10;
            }
        }
        else if( bonus_type != eBonusType.BONUS_GEM)
            bonus_type = eBonusType.BONUS_RANDOM;

        if( bonus_type == eBonusType.BONUS_RANDOM)
        {
            float dist = Mathf.Max(0, m_end_pos_z - camera_movement.s_camera_pos.z);

			int spawned_coins = 0;
			int available_coins = 0;
			int max_coins = 2;
			int propability = 0;
			int best_propability = 0;

			if( ground_bonus )
			{
				// Ground coins are eligible only while behind the spacing schedule; otherwise the
				// result is points.
				if( ground_coins_cnt > 10 && dist < m_ground_coins_spawn_dist * ground_coins_cnt )
				{
					spawned_coins = 0;
					if( m_ground_coins_spawn_dist != 0 && dist > 0 )
						spawned_coins = (int)( (m_ground_coins_spawn_dist * ground_coins_cnt - dist)/m_ground_coins_spawn_dist );
	                // The 201 cap only affects the thresholds below.
	                available_coins = Mathf.Min( 201, ground_coins_cnt);
					// The ground max tops out at 5, so a ground 200-coin pickup needs
					// best_propability 7.
					max_coins = 2;
	                if( available_coins >= 200)
	                    max_coins = 5;
	                else if( available_coins >= 100)
	                    max_coins = 5;
	                else if( available_coins >= 50)
	                    max_coins = 4;

					best_propability = 0;
	                if( spawned_coins >= 200)
	                    best_propability = 7;
	                else if( spawned_coins >= 100)
	                    best_propability = 6;
	                else if( spawned_coins >= 50)
	                    best_propability = 4;

					if( m_special_health_spawn_cnt != -1)
	                {
	                    best_propability = 0;
	                    max_coins = Mathf.Min( 4, max_coins);
	                }
	                // Keeps the roll range from being empty; Random.Range then returns best
	                // through max inclusive.
	                max_coins = Mathf.Max( best_propability, max_coins);
	                
	                // Roll mapping: 7 gives 200, 5–6 gives 100, 3–4 gives 50, and 0–2 gives 10.
	                propability = Random.Range( best_propability, max_coins + 1);
	                
	                if( propability >= 7)
	                {
	                    bonus_type = eBonusType.BONUS_COIN_200;
	                    ground_coins_cnt -= 200;
					}
	                else if( propability >= 5)
	                {
	                    bonus_type = eBonusType.BONUS_COIN_100;
	                    ground_coins_cnt -= 100;
					}
	                else if( propability >= 3)
	                {
	                    bonus_type = eBonusType.BONUS_COIN_50;
	                    ground_coins_cnt -= 50;
					}
	                else
	                {
	                    bonus_type = eBonusType.BONUS_COIN_10;
	                    ground_coins_cnt -= 10;
	                }
	            }
				if( bonus_type == eBonusType.BONUS_RANDOM )
					bonus_type = eBonusType.BONUS_POINTS;
			}
			else
			{

			// Priority order is health, weapon, life, coins, then points. Health needs the
			// cooldown, health below 76 (or below 51 with a special allowance), a position within
			// schedule, and no health pickup already out. A special allowance that reaches 0
			// blocks health entirely.
			if( health_cnt != 0 && m_spawned_cnt <= 1 &&
                (m_special_health_spawn_cnt == -1 && player_controller.s_instance.health < 76 ||
                m_special_health_spawn_cnt > 0 && player_controller.s_instance.health < 51 ) &&
                dist < m_health_spawn_dist * health_cnt &&
				!BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_HEALTH ))
			{
				bonus_type = eBonusType.BONUS_HEALTH;
                if( m_special_health_spawn_cnt == -1)
				    health_cnt--;
                else
                    m_special_health_spawn_cnt--;
                    
				m_spawned_cnt = 2;
			}
	        else if( weapon_cnt != 0 && m_spawned_cnt <= 1 && 
                     player_controller.s_instance.weapon_upgrade < player_controller.s_instance.GetMaxWeaponUpgrade() &&
					 dist < m_weapon_spawn_dist * weapon_cnt &&
					 !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_WEAPON ))
	        {
				bonus_type = eBonusType.BONUS_WEAPON;
				weapon_cnt--;
				m_spawned_cnt = 2;
	        }
	        else if( life_cnt != 0 && m_spawned_cnt <= 1 &&
                     player_controller.s_instance.lifes_cnt.ToInt() < player_controller.s_max_lifes_cnt &&
                     dist < m_life_spawn_dist * life_cnt &&
					 !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_LIFE ))
	        {
				bonus_type = eBonusType.BONUS_LIFE;
				life_cnt--;
				m_spawned_cnt = 2;
	        }
	        else if( coins_cnt > 10 && dist < m_coins_spawn_dist * coins_cnt)
	        {
				spawned_coins = 0;
				if( m_coins_spawn_dist != 0 && dist > 0 )
					spawned_coins = (int)( (m_coins_spawn_dist * coins_cnt - dist)/m_coins_spawn_dist );
               available_coins = Mathf.Min( 201, coins_cnt);
                max_coins = 2;
                // Example: 150 coins available and on schedule give max 6 and a roll of 0–6, which
                // yields 10, 50 or 100 but never 200.
                if( available_coins >= 200)
                    max_coins = 7;
                else if( available_coins >= 100)
                    max_coins = 6;
                else if( available_coins >= 50)
                    max_coins = 4;

                best_propability = 0;
                if( spawned_coins >= 200)
                    best_propability = 7;
                else if( spawned_coins >= 100)
                    best_propability = 6;
                else if( spawned_coins >= 50)
                    best_propability = 4;

                // While a special health allowance is set, rolls stay between 0 and 4, so at most
                // 50 coins.
                if( m_special_health_spawn_cnt != -1)
                {
                    best_propability = 0;
                    max_coins = Mathf.Min( 4, max_coins);
                }
                max_coins = Mathf.Max( best_propability, max_coins);
                
                propability = Random.Range( best_propability, max_coins + 1);
                
                if( propability >= 7)
                {
                    bonus_type = eBonusType.BONUS_COIN_200;
                    coins_cnt -= 200;
				}
                else if( propability >= 5)
                {
                    bonus_type = eBonusType.BONUS_COIN_100;
                    coins_cnt -= 100;
				}
                else if( propability >= 3)
                {
                    bonus_type = eBonusType.BONUS_COIN_50;
                    coins_cnt -= 50;
				}
                else
                {
                    bonus_type = eBonusType.BONUS_COIN_10;
                    coins_cnt -= 10;
                }

				// Only random coin and points spawns lower the cooldown; ground spawns leave it
				// unchanged.
				if( m_spawned_cnt > 0 )
					m_spawned_cnt--;
	        }
            else
            {
				bonus_type = eBonusType.BONUS_POINTS;
				if( m_spawned_cnt > 0 )
					m_spawned_cnt--;
            }
            }
        }

		if( bonus_type != eBonusType.BONUS_NONE)
		{
	        Ray ray = new Ray();
	        var isect_pos = 0.0f;
            
            // Converts the position to viewport space, clamps x to 10–90%, raises y by 3.5% and
            // clamps it to 20–90%. It then casts back onto the player plane so the pickup lands on
            // screen.
            Vector3 viewport_pos = camera_movement.s_camera.WorldToViewportPoint(spawn_pos);
            viewport_pos.x = Mathf.Clamp( viewport_pos.x, 0.1f, 0.9f);
            viewport_pos.y += 0.035f;
            viewport_pos.y = Mathf.Clamp( viewport_pos.y, 0.2f, 0.9f);
            
            ray = camera_movement.s_camera.ViewportPointToRay( viewport_pos);
            
            if( player_controller.s_player_plane.Raycast( ray, out isect_pos))
                spawn_pos = ray.GetPoint(isect_pos);
            else
            {
                // If the ray misses the plane, the pickup is placed 20 units ahead of the player
                // along the horizontal camera forward.
                Vector3 dir_xz = camera_movement.s_camera_transform.forward;
                dir_xz.y = 0.0f;
                dir_xz.Normalize();
                spawn_pos = player_controller.s_player_pos + dir_xz * 20;
            }
            
			BonusParticler.s_instance.EmitBonusParticle( bonus_type, spawn_pos);
        }
    }


    public virtual void OnSetSpecialHealthSpawn()
    {
        // Grants two extra health spawns under the special rules.
        m_special_health_spawn_cnt = 2;
    }

   public virtual void OnResetSpecialHealthSpawn()
    {
        // Restores the normal health rules and uncapped coin rolls.
        m_special_health_spawn_cnt = -1;
    }
	
	public virtual void Main() {
	}
}
