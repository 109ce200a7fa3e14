/*
 * Bends trees and similar objects in response to wind zones such as explosions, and can swap them
 * to a damaged material. WindZonesManager keeps fixed pools of 20 zones and 20 tracked objects.
 * AddWindZone finds objects on physics layer 17 inside a sphere and attaches the zone to each
 * object's record, which holds up to 5 zones. Every frame Update gives each tracked object its
 * summed wind vector and damage value through a material property block, and releases objects with
 * no zones left, restoring their material. RemoveWindZone detaches a zone by sender id.
 */
using UnityEngine;

[System.Serializable]
public class ObjectWindZoneData
{
  public Transform m_transform = null;
  public Renderer m_renderer = null;
  public Material m_shared_material = null;
  public Vector3 m_windzone_dir = Vector3.zero;
  /// <summary>
  /// The timer and speed arrays share this array's index.
  /// </summary>
  public WindZoneData[] m_zones_data = new WindZoneData[5];
  public float m_particle_timer = 0.0f;
  public float[] m_zone_anim_timer = new float[5];
  public float[] m_zone_anim_speed = new float[5];
  public bool m_destroyed = false;
  public float m_tree_damage = 0.0f;
  
  public virtual void ClearWindZones()
  {
    for(int zone_ix = 0; zone_ix < m_zones_data.Length; zone_ix++)
      m_zones_data[zone_ix] = null;  
  }
  
  public virtual bool IsFree()
  {
    int objects_ix = 0;
    for(; objects_ix < m_zones_data.Length; objects_ix++)
      if(m_zones_data[objects_ix] != null)
        break;
    // True only when every slot is null, meaning no zone still acts on this object.
    return objects_ix == m_zones_data.Length;
  }
  
  public virtual void AddWindZone(WindZoneData _zone_data)
  {
    // Takes the first empty slot; when all 5 are in use, the zone is skipped for this object
    // without notice.
    for(int zone_ix = 0; zone_ix < m_zones_data.Length; zone_ix++)
      if(m_zones_data[zone_ix] == null)
      {
        m_zones_data[zone_ix] = _zone_data;
        if(_zone_data.m_wind_zone_attack_time != 0)
        {
          // Adds a delay of distance over 330 to the attack time. With attack time 2 and the
          // object 165 units away, the timer starts at 2.5, so farther objects react later.
          m_zone_anim_timer[zone_ix] = _zone_data.m_wind_zone_attack_time + Vector3.Distance(_zone_data.m_windzone_pos, m_transform.position)/330.0f;
          // Makes each object's timer run up to 20 percent faster or slower.
          m_zone_anim_speed[zone_ix] = Random.Range(0.8f, 1.2f);
        }
        m_particle_timer = 0;
        if(WindZonesManager.s_instance.use_texture_cutoff)
        {
          // An object already showing a destroyed material starts at the 0.7 damage cap.
          if(!m_destroyed)
            m_destroyed = WindZonesManager.s_instance.IsDestroyedMaterial(m_renderer.sharedMaterial);
          m_tree_damage = (m_destroyed) ? 0.7f : 0.0f;
        }
        else
        {
          m_destroyed = false;
          m_tree_damage = 0.0f;
        }
        break;
      }
  }

  public virtual void RemoveWindZone(WindZoneData _zone_data)
  {
    for(int zone_ix = 0; zone_ix < m_zones_data.Length; zone_ix++)
      if(m_zones_data[zone_ix] == _zone_data)
      {
        m_zones_data[zone_ix] = null;
        break;
      }
  }

  public virtual void UpdateWindZone()
  {
    Vector3 object_pos = m_renderer.bounds.center;
    Vector3 new_wd = Vector3.zero;
    bool explode = false;
    for(int zone_ix = 0; zone_ix < m_zones_data.Length; zone_ix++)
    {
      if(m_zones_data[zone_ix] == null)
      {
        continue;
      }
      WindZoneData zone_data = m_zones_data[zone_ix];
      Vector3 dist_dir = object_pos - zone_data.m_windzone_pos;
      dist_dir.y = 0;
      Vector3 dir = dist_dir.normalized;
      // Linear falloff on the ground plane. With radius 40 and the object 10 units out, dist_mp is
      // 0.75; at or beyond the radius it is 0.
      float dist_mp = 1.0f - Mathf.Clamp01(dist_dir.magnitude/zone_data.m_windzone_radius);
      float wind_intensity = 0.0f;
      if(zone_data.m_wind_zone_attack_time != 0)
      {
        // An expired timed zone adds nothing but keeps its slot until it is removed.
        if(m_zone_anim_timer[zone_ix] <= 0)
          continue;
        // While the timer is still above the attack time, during the distance delay, this clamps
        // to 0 and the curve is sampled at its start.
        float anim_time = Mathf.Clamp01(1.0f - m_zone_anim_timer[zone_ix]/zone_data.m_wind_zone_attack_time);
        wind_intensity = WindZonesManager.s_instance.EvaluateExplosionCurve(anim_time);
        m_zone_anim_timer[zone_ix] = m_zone_anim_timer[zone_ix] - m_zone_anim_speed[zone_ix]*Time.deltaTime;
        // With texture cutoff on, m_destroyed becomes true and the explosion happens once per
        // object. With it off, the flag stays false and only the 2 s particle timer spaces
        // repeats.
        if(!m_destroyed && wind_intensity > 0.5f && dist_mp > 0.25f)
        {
          explode = true;
          m_destroyed = WindZonesManager.s_instance.use_texture_cutoff;
        }
        if(m_destroyed)
        {
          // With attack time 2 and speed 1, damage rises 1.5 per second and reaches the 0.7 cap
          // after about 0.47 s.
          m_tree_damage = Mathf.Clamp(m_tree_damage + 3.0f * (m_zone_anim_speed[zone_ix]*Time.deltaTime)/zone_data.m_wind_zone_attack_time, 0.0f, 0.7f);
          for(int conf_ix = 0; conf_ix < WindZonesManager.s_instance.materials_list.Length; conf_ix++)
            if(WindZonesManager.s_instance.materials_list[conf_ix].normal_material == m_shared_material)
            {
              m_renderer.sharedMaterial = WindZonesManager.s_instance.materials_list[conf_ix].destroyed_material;
              break;
            }
        }
        wind_intensity *= zone_data.m_windzone_intensity;
      }
      else
        wind_intensity = zone_data.m_windzone_intensity;
      dir *= dist_mp*wind_intensity;
      new_wd += dir;
    }
    
    // The sum is capped at length 20 and then eased in at ten times the frame time, so a new zone
    // does not snap the object.
    new_wd = Vector3.ClampMagnitude(new_wd, 20.0f);
    m_windzone_dir = Vector3.Lerp(m_windzone_dir, new_wd, Time.deltaTime*10.0f);
    Transform particle_transform = null;
    if(m_transform.childCount != 0)
    {
      // The first child, if any, is kept at the top of the bounds, shifted by the wind's
      // horizontal part.
      particle_transform = m_transform.GetChild(0);
      if(particle_transform)
        particle_transform.position = m_renderer.bounds.center + new Vector3(m_windzone_dir.x, m_renderer.bounds.size.y*0.5f, m_windzone_dir.z);
    }
    
    DecalInfo decal_info;
    if(m_particle_timer == 0 && DecalSet.s_instance)
    {
      if(explode)
      {
        decal_info = DecalSet.s_instance.GetDecalInfo((int)eDecalIx.Tree1, eDecalType.DECAL_NORMAL);
        if(decal_info != null && decal_info.hit_explosion)
        {
          // An instanced explosion is spawned only when the object has no children yet and is then
          // lifted to the top of the bounds; otherwise it is spawned at the centre, facing the
          // wind.
          if(decal_info.hit_explosion.IsInstanced())
          {
            if(m_transform.childCount == 0)
            {
              decal_info.hit_explosion.OnExplosion(m_transform);
              if(m_transform.childCount != 0)
              {
                float y = m_transform.GetChild(0).position.y + m_renderer.bounds.size.y*0.5f;
                Vector3 pp;
                m_transform.GetChild(0).position = pp = new Vector3(m_transform.GetChild(0).position.x, y, m_transform.GetChild(0).position.z);
              } 
            }
          }
          else
            decal_info.hit_explosion.OnExplosion(object_pos, Quaternion.LookRotation(m_windzone_dir.normalized));
          // Blocks further explosions for 2 s; AddWindZone resets the timer to 0.
          m_particle_timer = 2.0f;
        }
      }
    }
    if(m_particle_timer != 0)
      m_particle_timer = Mathf.Max(0.0f, m_particle_timer - Time.deltaTime);
  }
}

[System.Serializable]
public class WindZonesManager : MonoBehaviour
{
  public AnimationCurve tree_explosion_curve;
  public bool use_texture_cutoff;
  public string texture_cutoff_param;
  public WindZoneMaterialData[] materials_list;  
  
  private MaterialPropertyBlock m_material_property_block;
  /// <summary>
  /// A zone slot counts as free when its m_sender is -1.
  /// </summary>
  private WindZoneData[] m_wind_zone_data = new WindZoneData[20];
  private ObjectWindZoneData[] m_object_wind_zone_data = new ObjectWindZoneData[20];
    
  [System.NonSerialized]
  public static WindZonesManager s_instance;

  [System.NonSerialized]
  public static bool s_full_wind_enabled = false;

  public static void ClearStaticData()
  {
    s_instance = null;
  }
  
  public virtual void Awake()
  {
    s_instance = this;
    for(int zone_ix = 0; zone_ix < m_wind_zone_data.Length; zone_ix++)
      m_wind_zone_data[zone_ix] = new WindZoneData();
    for(int object_data_ix = 0; object_data_ix < m_object_wind_zone_data.Length; object_data_ix++)
    {
      m_object_wind_zone_data[object_data_ix] = new ObjectWindZoneData();
      m_object_wind_zone_data[object_data_ix].ClearWindZones();
    }
  }
  
  public virtual void Update()
  {
    if(m_material_property_block == null)
      m_material_property_block = new MaterialPropertyBlock();
    for(int objects_ix = 0; objects_ix < m_object_wind_zone_data.Length; objects_ix++)
    {
      ObjectWindZoneData object_data = m_object_wind_zone_data[objects_ix];
      // Objects with no zones left are released here, which restores their material, and their
      // slot becomes free.
      if(object_data.m_transform && object_data.IsFree())
      {
        object_data.m_transform = null;
        ReleaseObjectData(object_data);
      }
      if(!object_data.m_transform)
      {
        continue;
      }
      // Must run first, because it updates the m_windzone_dir read below.
      object_data.UpdateWindZone();
      Vector3 wind_zone_dir = object_data.m_windzone_dir;
      
      m_material_property_block.Clear();
      // Wind is sent as a shader vector with w set to 1; the damage value goes to the configurable
      // cutoff parameter.
      m_material_property_block.AddVector("_LanvoraWindZoneDir", new Vector4(wind_zone_dir.x, wind_zone_dir.y, wind_zone_dir.z, 1.0f));
      if(use_texture_cutoff)
        m_material_property_block.AddFloat(texture_cutoff_param, object_data.m_tree_damage);
      object_data.m_renderer.SetPropertyBlock(m_material_property_block);
    }
  }
  
  public virtual void RemoveWindZone(int _sender)
  {
    // Only the first zone with this sender is removed.
    for(int zone_ix = 0; zone_ix < m_wind_zone_data.Length; zone_ix++)
    if(m_wind_zone_data[zone_ix].m_sender == _sender)
    {
      for(int objects_ix = 0; objects_ix < m_object_wind_zone_data.Length; objects_ix++)
        m_object_wind_zone_data[objects_ix].RemoveWindZone(m_wind_zone_data[zone_ix]);
          
      // Marks the slot free; objects left without zones are released on the next Update.
      m_wind_zone_data[zone_ix].m_sender = -1;
      break;
    }
  }
  
  public virtual WindZoneData AddWindZone(int _sender, Vector3 _pos, float _max_radius, float _wind_zone_attack_time)
  {
    WindZoneData zone_data = null;
    bool added = false;
    bool slot_found = false;
    for(int zone_ix = 0; zone_ix < m_wind_zone_data.Length; zone_ix++)
    {
      zone_data = m_wind_zone_data[zone_ix];
      if(zone_data.m_sender == -1)
      {
        slot_found = true;
        // Only colliders on layer 17 are considered.
        Collider[] colliders = Physics.OverlapSphere(_pos, _max_radius, 1 << 17);
        if(colliders.Length != 0)
        {
          zone_data.m_sender = _sender;
          zone_data.m_windzone_pos = _pos;
          zone_data.m_windzone_radius = _max_radius;
          zone_data.m_windzone_intensity = 0;
          zone_data.m_wind_zone_attack_time = _wind_zone_attack_time;
        }
        for(int cols_ix = 0; cols_ix < colliders.Length; cols_ix++)
        {
          ObjectWindZoneData object_data = null;
          int objects_ix = 0;
          // An object already tracked reuses its record, so several zones can stack on it.
          for(; objects_ix < m_object_wind_zone_data.Length; objects_ix++)
            if(m_object_wind_zone_data[objects_ix].m_transform == colliders[cols_ix].transform)
            {
              object_data = m_object_wind_zone_data[objects_ix];
              break;
            }
          if(object_data == null)
          {
            objects_ix = 0;
            // Otherwise the first record with no object or no zones is claimed; one still holding
            // an object is released first so its material is restored.
            for(; objects_ix < m_object_wind_zone_data.Length; objects_ix++)
              if(!m_object_wind_zone_data[objects_ix].m_transform || m_object_wind_zone_data[objects_ix].IsFree())
              {
                object_data = m_object_wind_zone_data[objects_ix];
                if(object_data.m_transform)
                  ReleaseObjectData(object_data);
                object_data.m_windzone_dir = Vector3.zero;
                object_data.m_transform = colliders[cols_ix].transform;
                object_data.m_renderer = colliders[cols_ix].renderer;
                object_data.m_shared_material = object_data.m_renderer.sharedMaterial;
                object_data.m_destroyed = false;
                break;
              }  
          }
          if(object_data != null)
          {
            added = true;
            object_data.AddWindZone(zone_data);
          }
        }
        // Only the first free zone slot is tried.
        break;
      }
    }

    // If no object took the zone, its slot is freed again and null is returned; null is also
    // returned when all 20 slots are in use.
    if(!added)
    {
      if(slot_found)
        zone_data.m_sender = -1;
      zone_data = null;
    }
    return zone_data;
  }
  
  private void ReleaseObjectData(ObjectWindZoneData _object_data)
  {
    _object_data.m_renderer.SetPropertyBlock(null);
    bool material_found = false;
    // A destroyed object keeps its destroyed material when texture cutoff is on; otherwise the
    // material recorded when the record was claimed is put back.
    if(use_texture_cutoff && _object_data.m_destroyed)
    {
      for(int conf_ix = 0; conf_ix < materials_list.Length; conf_ix++)
        if(materials_list[conf_ix].normal_material == _object_data.m_shared_material)
        {
          _object_data.m_renderer.sharedMaterial = materials_list[conf_ix].destroyed_material;
          material_found = true;
          break;
        }
    }
    if(!material_found)
      _object_data.m_renderer.sharedMaterial = _object_data.m_shared_material;
  }
  
  public virtual float EvaluateExplosionCurve(float _time)
  {
    float intensity = 0.0f;
    // Gives 0 when no curve is set.
    if(tree_explosion_curve != null)
      intensity = tree_explosion_curve.Evaluate(_time);
    return intensity;
  }
  
  public virtual bool IsDestroyedMaterial(Material _shared_material)
  {
    // Compares by reference against each destroyed material in the list.
    for(int conf_ix = 0; conf_ix < materials_list.Length; conf_ix++)
      if(materials_list[conf_ix].destroyed_material == _shared_material)
        return true;
    return false;
  }
}
