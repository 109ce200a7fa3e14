/*
 * Keeps a singleton and shared static state used to show and hide scene objects. SetObjectVisible
 * acts on whatever the static obj_renderer currently holds, so callers set it first.
 */
using UnityEngine;

// WorldClipper is used to enable and disable game objects when camera moves:
// - enabled - when camera look to this direction
// - disabled - when camera far from the object position

[System.Serializable]
public class WorldClipper : MonoBehaviour 
{
  public float clip_far = 350.0f;
  public float clip_near = 0.0f;
  public MyRendererInfo[] renderer_list_check_in = null;
  public MyRendererInfo[] renderer_list_check_out = null;
  
  private int m_check_in_ix = 0;
  private int m_check_out_ix = 0;
  private float m_prev_cam_pos_z = 0.0f;

  [System.NonSerialized]
  public static MyRendererInfo obj_renderer;
  [System.NonSerialized]
  public static float cam_pos_z = 0.0f;
  [System.NonSerialized]
  public static WorldClipper s_instance;


  public virtual void Awake()
  {
    s_instance = this;
    // The inspector value of clip_far is replaced here: 0, or 80 in landscape.
    clip_far = 0;
    if(PlatformUtils.IsLandscape())
      clip_far += 80;
  }

  public virtual void OnPlayerInitialized()
  {
  }
  
  /// <summary>
  /// On layer 18 the parent, or the object itself when it has none, is switched along with all
  /// children. On layer 22 the parent is switched and must exist. Any other layer toggles only the
  /// object's own active flag.
  /// </summary>
  public virtual void SetObjectVisible(bool _visible)
  {
    if(!obj_renderer.m_object) return;
    if(obj_renderer.m_object.layer == 18)
    {
      Transform obj_transform = obj_renderer.m_object.transform;
      if(obj_transform.parent)
        obj_transform = obj_transform.parent;
      obj_transform.gameObject.SetActiveRecursively(_visible);
   }
   else if(obj_renderer.m_object.layer == 22)
     if(_visible)
         obj_renderer.m_object.transform.parent.gameObject.SetActiveRecursively(true);
       else
         obj_renderer.m_object.transform.parent.gameObject.SetActiveRecursively(false);
   else
     obj_renderer.m_object.active = _visible;
  }  
}
