/*
 * Forwards damage taken by this object to the destroyable given through SetParentDestroyable,
 * which must be set before any damage arrives.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class CameraColliderChild : MonoBehaviour
{
 private destroyable m_parent_destroyable;
 public virtual void Awake()
 {}
 
 public virtual void OnDamage(float _damage)
 {
  m_parent_destroyable.OnDamage(_damage);
 }

 public virtual void SetParentDestroyable(destroyable _destroyable_obj)
 {
  m_parent_destroyable = _destroyable_obj;
 }
 
 public virtual void Main()
 {}
}
