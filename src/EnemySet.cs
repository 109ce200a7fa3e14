/*
 * Maps between indices and controllers in attacker_list. GetEnemyPtr gives null for -1 or indices
 * past the end, and FindEnemyIx returns the first matching index or -1.
 */
using UnityEngine;

[System.Serializable]
public class EnemySet : MonoBehaviour {
	public SplineControllerEx[] attacker_list;
	
	public virtual void Awake() {
	}
	
	public virtual SplineControllerEx GetEnemyPtr (int _enemy_ix) {
		return ((_enemy_ix != -1) && (_enemy_ix < attacker_list.Length) ? attacker_list[_enemy_ix] : null);
	}
	
	public virtual int FindEnemyIx (SplineControllerEx _enemy_ptr) { 
		for (int i = 0; i < attacker_list.Length; i++) {
			if (attacker_list[i] == _enemy_ptr) { 
				return i;
			}
		}
		return -1;	
	}
}
