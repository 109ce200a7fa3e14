/*
 * Holds three weapon sets and returns them by type through a static instance, which is found and
 * initialized on the first lookup if none is set yet.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSetList : MonoBehaviour 
{
  public WeaponSet weapon_set_default;
  public WeaponSet weapon_set_big_plane;
  public WeaponSet weapon_set_tank;
  
  private WeaponSet[] m_weapon_set_list;
  
  [System.NonSerialized]
  public static WeaponSetList s_instance;
  
  public static void ClearStaticData()
  {
  }

  public virtual void InitWeaponSetList()
  {
    s_instance = this;
    // The enum value is used directly as the index, so it must be 0, 1 or 2, in the order assigned
    // below.
    m_weapon_set_list = new WeaponSet[3]; // sizeof(eWeaponSetType) 
    m_weapon_set_list[0] = weapon_set_default;
    m_weapon_set_list[1] = weapon_set_big_plane;
    m_weapon_set_list[2] = weapon_set_tank;
  }

  public static WeaponSet GetWeaponSet(eWeaponSetType _weapon_set_type)
  {
    // With no instance, one is taken from the global weapons object and initialized; if that
    // object is missing, the lookup returns null.
    if(!s_instance)
    {
      GameObject weapon_set_go = GlobalPlayerData.GetSafeWeaponsInstance();
      if(weapon_set_go)
      {
        s_instance = weapon_set_go.GetComponent(typeof(WeaponSetList)) as WeaponSetList;
        s_instance.InitWeaponSetList();
      }
      else return null;
    }
    return s_instance.m_weapon_set_list[(int)_weapon_set_type];
  }
}
