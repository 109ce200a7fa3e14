/*
 * Plain serializable record of one bonus's type, animation time, position, alpha, magnet speed and
 * player.
 */
using System;
using UnityEngine;

/**
 * BonusData for recreating bonuses.
 * */
[Serializable]
public class BonusData {
	public  int      bonus_type;
	public  float    anim_time;
	public  Vector3  position;
	public  float    alpha;
	public  Vector3  magnet_speed;
	public  int      player;
}
