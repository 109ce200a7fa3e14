/*
 * Pools bullets per manager and tracks the flying bullets of every manager in one static list of
 * at most 100. Start fills the pool with inactive clones of bullet_prefab. EmitBullet takes the
 * next pooled bullet in round-robin order and appends it to the shared list with its slot index.
 * UpdateInternalAll updates every listed bullet, and DeactivateBullet removes one by swapping the
 * last entry into its slot. CreatePrefabInstance turns an inactive manager into a clone registered
 * in static tables, so each source gets one clone.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BulletsManager : MonoBehaviour
{
 public GameObject bullet_prefab;
 public int bullets_cnt = 100;
 [NonSerialized]
 public static BulletsManager[] s_bullets_mng_instance_list = new BulletsManager[100];
 [NonSerialized]
 public static BulletsManager[] s_bullets_mng_prefab_list = new BulletsManager[100];
 private bullet[] bullets_array;
 private GameObject new_bullet;
 private int activeIndex = 0;
 [NonSerialized]
 private static bullet[] s_active_bullets_array;
 [NonSerialized]
 private static int s_active_bullets_cnt;
 [NonSerialized]
 public static int s_bullets_mng_instances_cnt;
 [NonSerialized]
 public static int s_update_bullet_ix;

 private bullet m_bullet;

 public static void ClearStaticData()
 {}

 public virtual void Awake()
 {
  // Created once and shared by all managers; later Awake calls keep its contents.
  if (RuntimeServices.op_Equality((Array)s_active_bullets_array, (Array)null))
  {
   s_active_bullets_array = new bullet[100];
   s_active_bullets_cnt = 0;
  }
 }

 public virtual void Start()
 {
  if (bullet_prefab == (UnityEngine.Object)null)
  {
   // Without a prefab no pool is built, and EmitBullet then does nothing.
   Debug.LogWarning((object)RuntimeServices.op_Addition("Missing bullet prefab in: ", ((UnityEngine.Object)gameObject).name));
  }
  else
  {
   bullets_array = new bullet[bullets_cnt];
   for (int i = 0; i < bullets_cnt; i++)
   {
    // Clones are inactive children of the manager until they are emitted.
    new_bullet = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bullet_prefab, transform.position, Quaternion.identity);
    bullets_array[i] = (bullet)new_bullet.GetComponent(typeof(bullet));
    new_bullet.SetActive(false);
    new_bullet.transform.parent = transform;
   }
   bullet_prefab.SetActive(false);
  }
 }

 public virtual void SetBulletsDamage(float _damage_per_bullet)
 {
  for (int i = 0; i < bullets_cnt; i++)
  {
   if (bullets_array[i] != null)
   {
    bullets_array[i].damage = _damage_per_bullet;
   }
  }
 }

 public static void DeactivateBulletsOnLevelExit()
 {
  for (int i = 0; i < s_active_bullets_cnt; i++)
  {
   if (s_active_bullets_array[i] != null)
   {
    s_active_bullets_array[i].DeactivateBulletOnLevelExit();
    s_active_bullets_array[i] = null;
   }
  }
  s_active_bullets_cnt = 0;
 }

 public static BulletsManager CreatePrefabInstance(BulletsManager _bullets_mng_instance)
 {
  BulletsManager bulletsManager = _bullets_mng_instance;
  // A null or active manager is returned unchanged; only inactive ones are treated as sources to
  // clone.
  if (_bullets_mng_instance != null && !_bullets_mng_instance.gameObject.active)
  {
   for (int i = 0; i < s_bullets_mng_instances_cnt; i++)
   {
    if ((UnityEngine.Object)s_bullets_mng_prefab_list[i] == (UnityEngine.Object)_bullets_mng_instance && s_bullets_mng_instance_list[i] != null)
    {
     return s_bullets_mng_instance_list[i];
    }
   }
   GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)_bullets_mng_instance.gameObject);
   if (globals.s_loading_static_player_data)
   {
    // While static player data loads, the clone survives scene changes.
    UnityEngine.Object.DontDestroyOnLoad(gameObject);
   }
   bulletsManager = (BulletsManager)gameObject.GetComponent("BulletsManager");
   bool flag = false;
   // Reuses the first slot freed by OnDestroy before growing the table; past 100 entries the clone
   // is returned but not registered.
   for (int i = 0; i < s_bullets_mng_instances_cnt; i++)
   {
    if (s_bullets_mng_instance_list[i] == (UnityEngine.Object)null)
    {
     s_bullets_mng_instance_list[i] = bulletsManager;
     s_bullets_mng_prefab_list[i] = _bullets_mng_instance;
     flag = true;
     break;
    }
   }
   if (!flag && s_bullets_mng_instances_cnt < 100)
   {
    s_bullets_mng_instance_list[s_bullets_mng_instances_cnt] = bulletsManager;
    s_bullets_mng_prefab_list[s_bullets_mng_instances_cnt] = _bullets_mng_instance;
    s_bullets_mng_instances_cnt++;
   }
  }
  return bulletsManager;
 }

 public virtual void EmitBullet(Transform sender_trans, Vector3 pos, Quaternion rot)
 {
  EmitBullet(sender_trans, pos, rot, 0f);
 }
 
 public virtual void EmitBullet(Transform sender_trans, Vector3 pos, Quaternion rot, float _speed)
 {
  if (!(sender_trans == null) && !(bullet_prefab == null))
  {
   bullet bullet_array = bullets_array[activeIndex];
   // If the next pooled bullet is still active, the shot is dropped rather than searching for a
   // free one; the same happens when 100 bullets are already active.
   if (!bullet_array.gameObject.active && s_active_bullets_cnt < 100)
   {
    // The bullet receives its slot index in the shared list, which DeactivateBullet keeps current
    // through SetBulletIx.
    bullet_array.EmitBullet(sender_trans, pos, rot, s_active_bullets_cnt, _speed);
    activeIndex++;
    if (activeIndex >= bullets_cnt)
    {
     activeIndex = 0;
    }
    s_active_bullets_array[s_active_bullets_cnt] = bullet_array;
    s_active_bullets_cnt++;
   }
  }
 }

 public virtual void OnDestroy()
 {
  for (int i = 0; i < s_bullets_mng_instances_cnt; i++)
  {
   if ((UnityEngine.Object)s_bullets_mng_instance_list[i] == (UnityEngine.Object)this)
   {
    s_bullets_mng_instance_list[i] = null;
    s_bullets_mng_prefab_list[i] = null;
    break;
   }
  }
 }

 public static void DeactivateBullet(int bullet_ix)
 {
  // Called with an empty list, this logs a message and resets the count instead of removing
  // anything.
  if (s_active_bullets_cnt <= 0)
  {
   print((object)"FATAL ERROR : static function DeactivateBullet(bullet_ix : int)");
   s_active_bullets_cnt = 0;
  }
  else
  {
   if (bullet_ix != s_active_bullets_cnt - 1)
   {
    // Swap-remove: the last bullet moves into the freed slot and is told its new index.
    s_active_bullets_array[bullet_ix] = s_active_bullets_array[s_active_bullets_cnt - 1];
    s_active_bullets_array[bullet_ix].SetBulletIx((object)bullet_ix);
    s_active_bullets_array[s_active_bullets_cnt - 1] = null;
   }
   else
   {
    s_active_bullets_array[bullet_ix] = null;
   }
   s_active_bullets_cnt--;
   // Steps the update cursor back so UpdateInternalAll runs the bullet just moved into this slot
   // during the same pass.
   s_update_bullet_ix--;
  }
 }

 public static void UpdateInternalAll()
 {
  for (s_update_bullet_ix = 0; s_update_bullet_ix < s_active_bullets_cnt; s_update_bullet_ix++)
  {
   // Skips a negative cursor, which removals during the pass can produce.
   if (s_update_bullet_ix >= 0)
   {
    s_active_bullets_array[s_update_bullet_ix].UpdateInternal();
   }
  }
 }

 public virtual bullet GetBullet()
 {
  if (m_bullet == null)
  {
   // Caches the prefab's bullet component; null when no prefab is set.
   m_bullet = bullet_prefab == (UnityEngine.Object)null ? null : (bullet)bullet_prefab.GetComponent(typeof(bullet));
  }
  return m_bullet;
 }

 public virtual void Main()
 {}
}
