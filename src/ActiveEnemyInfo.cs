/*
 * Links a scene object to a side type, defaulting to enemy air; only the player air and player
 * ground types count as the player's side.
 */
using System;
using UnityEngine;

[Serializable]
public class ActiveEnemyInfo  {
	public GameObject m_enemy_go;
	public eActiveEnemyType m_enemy_type;
	
	public ActiveEnemyInfo () {
		m_enemy_type = eActiveEnemyType.AET_ENEMY_AIR;	
	}
	
    public virtual  bool  IsPlayerSide (){
        bool is_player = m_enemy_type == eActiveEnemyType.AET_PLAYER_AIR;
        if (!is_player)
        {
        	is_player = m_enemy_type == eActiveEnemyType.AET_PLAYER_GROUND;
        }
        return is_player;
    }
	
}
