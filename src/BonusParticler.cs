/*
 * Keeps up to 100 collectible bonuses as plain data and shows them through one legacy particle
 * emitter, one particle per bonus. EmitBonusParticle appends a bonus and rebuilds the particle
 * array through PrepareParticles. Each frame Update animates, fades in and positions every
 * particle and writes the array back to the emitter. Update also calls OnParticleCollision each
 * frame to pull bonuses toward a player in magnet range and to pick up at most one bonus, and it
 * checks one bonus per frame for having fallen behind the camera. Removal swaps the last bonus
 * into the freed slot, so list order is not kept.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class BonusParticler : MonoBehaviour
{
 public AudioSource sound_pick;
 /// <summary>
 /// Pick-up effect emitters indexed by bonus type, or by 23 to 26 when HasHalfCoins remaps types 7
 /// to 10; entries may be null.
 /// </summary>
 public ParticleEmitter[] particle_pick_up;
 /// <summary>
 /// Indexed directly by bonus_type, so it needs an entry for every type that can be spawned.
 /// </summary>
 public Color[] particle_color;
 /// <summary>
 /// Live bonuses fill slots 0 to m_bonus_cnt-1; higher slots hold stale data.
 /// </summary>
 private BonusData[] m_bonus_data;
 private ParticleRenderer m_particle_renderer;
 /// <summary>
 /// Its length matches m_bonus_cnt only after PrepareParticles, so it must be rebuilt whenever the
 /// count changes.
 /// </summary>
 private Particle[] m_particles;
 private ParticleEmitter m_particle_emitter;
 private int m_bonus_cnt;
 private Vector2[] m_texture_offset;
 /// <summary>
 /// One bonus is checked per frame; the index goes back to 0 after passing the end.
 /// </summary>
 private int m_check_distance_ix = 0;
 /// <summary>
 /// Seconds left before all pick-up emitters are hidden; 0 means no countdown, and each new pick-up
 /// restarts it.
 /// </summary>
 private float m_pick_up_deactivate_time = 0;
 [NonSerialized]
 public static BonusParticler s_instance;
 public BonusParticler()
 {
 }
 static BonusParticler()
 {}
 public virtual void Start()
 {
  int i = default(int);
  s_instance = this;
  m_particle_emitter = particleEmitter;
  m_particle_renderer = gameObject.GetComponent("ParticleRenderer") as ParticleRenderer;
  // Fixed capacity of 100; EmitBonusParticle drops bonuses beyond it.
  m_bonus_data = new BonusData[100];
  for (i = 0; i < 100; i++)
  {
   m_bonus_data[i] = new BonusData();
  }
  m_bonus_cnt = 0;
  m_check_distance_ix = 0;
  // 27 entries cover bonus types up to 26; the indices not assigned below (16 to 21 and 23 to 26)
  // keep the default zero offset.
  m_texture_offset = new Vector2[27];
  m_texture_offset[0] = Vector2.zero;
  m_texture_offset[1] = Vector2.zero;
  m_texture_offset[2] = new Vector2(0.5f, 0);
  m_texture_offset[3] = Vector2.zero;
  m_texture_offset[4] = new Vector2(0.5f, 0.5f);
  m_texture_offset[5] = Vector2.zero;
  m_texture_offset[6] = Vector2.zero;
  m_texture_offset[7] = new Vector2(0.5f, 0.5f);
  m_texture_offset[8] = new Vector2(0.5f, 0.5f);
  m_texture_offset[9] = new Vector2(0.5f, 0.5f);
  m_texture_offset[10] = new Vector2(0.5f, 0.5f);
  m_texture_offset[11] = new Vector2(0, 0.5f);
  m_texture_offset[12] = Vector2.zero;
  m_texture_offset[14] = Vector2.zero;
  m_texture_offset[13] = Vector2.zero;
  m_texture_offset[15] = Vector2.zero;
  m_texture_offset[22] = new Vector2(0, 0);
  for (i = 0; i < Extensions.get_length(particle_pick_up); i++)
  {
   if (particle_pick_up[i] != null)
   {
    particle_pick_up[i].gameObject.active = false;
   }
  }
 }

 public virtual void Update()
 {
  int i = default(int);
  if (m_pick_up_deactivate_time != 0)
  {
   // Clamping at zero makes the deactivation below run once per countdown.
   m_pick_up_deactivate_time = Mathf.Max(0, m_pick_up_deactivate_time - Time.deltaTime);
   if (m_pick_up_deactivate_time == 0)
   {
    for (i = 0; i < Extensions.get_length(particle_pick_up); i++)
    {
     if (particle_pick_up[i] != null)
     {
      particle_pick_up[i].gameObject.active = false;
     }
    }
   }
  }
  if (m_bonus_cnt != 0)
  {
   // Runs magnet and pick-up logic every frame without any collision; it may remove a bonus, so
   // the count is checked again.
   OnParticleCollision(null);
   if (m_bonus_cnt == 0)
   {
    return;
   }
   // While triggers are disabled the index returns to 0, so checking restarts from the first
   // bonus.
   if (m_check_distance_ix < m_bonus_cnt && camera_movement.s_instance.GetTriggersEnabled())
   {
    // A bonus more than 5 units behind the camera on z is dropped, and the last bonus is swapped
    // into its slot.
    if (m_bonus_data[m_check_distance_ix].position.z < camera_movement.s_camera_pos.z - 5)
    {
     m_bonus_cnt--;
     if (m_check_distance_ix != m_bonus_cnt)
     {
      m_bonus_data[m_check_distance_ix].position = m_bonus_data[m_bonus_cnt].position;
      m_bonus_data[m_check_distance_ix].bonus_type = m_bonus_data[m_bonus_cnt].bonus_type;
      m_bonus_data[m_check_distance_ix].anim_time = m_bonus_data[m_bonus_cnt].anim_time;
      m_bonus_data[m_check_distance_ix].alpha = m_bonus_data[m_bonus_cnt].alpha;
      m_bonus_data[m_check_distance_ix].magnet_speed = m_bonus_data[m_bonus_cnt].magnet_speed;
      m_bonus_data[m_check_distance_ix].player = m_bonus_data[m_bonus_cnt].player;
     }
     // Rebuild so the particle array length matches the new count before the loop below indexes
     // it.
     PrepareParticles();
     if (m_bonus_cnt == 0)
     {
      return;
     }
    }
    m_check_distance_ix++;
   }
   else
   {
    m_check_distance_ix = 0;
   }
   for (i = 0; i < m_bonus_cnt; i++)
   {
    // Advances 19.2 units per second and wraps at 16, so one full cycle lasts about 0.83 s.
    m_bonus_data[i].anim_time = Mathf.Repeat(m_bonus_data[i].anim_time + Time.deltaTime * 19.2f, 16f);
    // Packs animation time and the type's offset into the energy value. For example, anim_time 5.5
    // with offset (0.5, 0) gives 1.5 + 1*8 + 4 + 0 = 13.5.
    m_particles[i].energy = Mathf.Repeat(m_bonus_data[i].anim_time, 4f) + Mathf.Floor(m_bonus_data[i].anim_time / 4f) * 8f + m_texture_offset[m_bonus_data[i].bonus_type].x * 8f + m_texture_offset[m_bonus_data[i].bonus_type].y * 64f;
    m_bonus_data[i].position.y = player_controller.s_player_height;
    m_particles[i].position = m_bonus_data[i].position;
    // Fades in at 2 per second and reaches full opacity after 0.5 s.
    m_bonus_data[i].alpha = Mathf.Min(m_bonus_data[i].alpha + 2f * Time.deltaTime, 1f);
    Color color = m_particles[i].color;
    color.a = m_bonus_data[i].alpha;
    m_particles[i].color = color;
   }
   // Edits to the particle array show only after it is assigned back to the emitter.
   m_particle_emitter.particles = m_particles;
  }
 }

 /// <summary>
 /// The argument is not used, and Update passes null. The loop breaks after the first pick-up, so
 /// at most one bonus is collected per call.
 /// </summary>
 public virtual void OnParticleCollision(GameObject other)
 {
  int bonus_type = default(int);
  int pick_up_ix = default(int);
  for (int i = 0; i < m_bonus_cnt; i++)
  {
   // The magnet acts outside the bonus stage, while the player lives, when a magnet radius is set,
   // and only once a bonus is more than half faded in, which is 0.25 s after spawning.
   if (globals.s_gameplay_type != (int)eGameplayType.BONUS_STAGE && player_controller.s_instance.IsAlive() && PlayerSpecialWeapon.s_bonus_magnet_radius_sq > 0 && !(m_bonus_data[i].alpha <= 0.5f))
   {
    // Once inside the squared magnet radius, a bonus is bound to player 1 and stays bound even if
    // the player moves away.
    if (m_bonus_data[i].player == 0 && (player_controller.s_player_pos - m_bonus_data[i].position).sqrMagnitude < PlayerSpecialWeapon.s_bonus_magnet_radius_sq)
    {
     m_bonus_data[i].player = 1;
    }
    if (m_bonus_data[i].player != 0)
    {
     // A bonus bound to any value other than 1 flies toward the second player instead.
     Vector3 vector = ((m_bonus_data[i].player != 1) ? player_controller.s_instance_player_2.GetPlayerPos() : player_controller.s_player_pos) - m_bonus_data[i].position;
     // Speed grows by 20000 per second up to 25000, and each step moves 0.5 * speed * dt². For
     // example, speed 20000 at dt 0.02 moves 4 units.
     m_bonus_data[i].magnet_speed.x = Mathf.Min(m_bonus_data[i].magnet_speed.x + 20000f * Time.deltaTime, 25000f);
     m_bonus_data[i].position = m_bonus_data[i].position + vector.normalized * 0.5f * m_bonus_data[i].magnet_speed.x * Time.deltaTime * Time.deltaTime;
    }
   }
   // In the bonus stage there is no distance or alive check, so the first bonus in the list is
   // picked up on this call.
   if (globals.s_gameplay_type != (int)eGameplayType.BONUS_STAGE)
   {
    // Otherwise a pick-up needs a living player within 10 units (squared distance under 100).
    if (!player_controller.s_instance.IsAlive() || !((player_controller.s_player_pos - m_bonus_data[i].position).sqrMagnitude < 100f))
    {
     continue;
    }
   }
   bonus_type = m_bonus_data[i].bonus_type;
   player_controller.s_instance.OnBonusPickUp((eBonusType)bonus_type);
   pick_up_ix = bonus_type;
   if (globals.HasHalfCoins())
   {
    if (bonus_type == 7)
    {
     pick_up_ix = 23;
    }
    else
    {
     if (bonus_type == 8)
     {
      pick_up_ix = 24;
     }
     else
     {
      if (bonus_type == 9)
      {
       pick_up_ix = 25;
      }
      else
      {
       if (bonus_type == 10)
       {
        pick_up_ix = 26;
       }
      }
     }
    }
   }
   // A type with no assigned effect still counts as picked up, just without an effect.
   if (pick_up_ix < Extensions.get_length(particle_pick_up) && particle_pick_up[pick_up_ix] != null)
   {
    particle_pick_up[pick_up_ix].gameObject.active = true;
    particle_pick_up[pick_up_ix].transform.position = m_bonus_data[i].position;
    particle_pick_up[pick_up_ix].Emit(1);
    // The effect is hidden again 0.1 s after its longest particle lifetime.
    m_pick_up_deactivate_time = particle_pick_up[pick_up_ix].maxEnergy + 0.1f;
   }
   if (sound_pick != null && AudioListener.volume != 0)
   {
    SoundManagerLanvora.Play(sound_pick);
   }
   // Swap-remove: the last bonus moves into slot i.
   m_bonus_cnt--;
   if (i != m_bonus_cnt)
   {
    m_bonus_data[i].position = m_bonus_data[m_bonus_cnt].position;
    m_bonus_data[i].bonus_type = m_bonus_data[m_bonus_cnt].bonus_type;
    m_bonus_data[i].anim_time = m_bonus_data[m_bonus_cnt].anim_time;
    m_bonus_data[i].alpha = m_bonus_data[m_bonus_cnt].alpha;
    m_bonus_data[i].magnet_speed = m_bonus_data[m_bonus_cnt].magnet_speed;
    m_bonus_data[i].player = m_bonus_data[m_bonus_cnt].player;
   }
   // Rebuild before breaking, since the particle array now has one entry too many.
   PrepareParticles();
   if (m_bonus_cnt != 0)
   {
    m_particle_emitter.particles = m_particles;
   }
   break;
  }
 }

 public virtual void PrepareParticles()
 {
  // Clearing and re-emitting leaves the emitter with exactly m_bonus_cnt particles, in the same
  // order as m_bonus_data.
  m_particle_emitter.ClearParticles();
  if (m_bonus_cnt == 0)
  {
   return;
  }
  m_particle_emitter.Emit(m_bonus_cnt);
  m_particles = m_particle_emitter.particles;
  for (int i = 0; i < m_bonus_cnt; i++)
  {
   m_particles[i].position = m_bonus_data[i].position;
   m_particles[i].energy = Mathf.Repeat(m_bonus_data[i].anim_time, 4f) + Mathf.Floor(m_bonus_data[i].anim_time / 4f) * 8f + m_texture_offset[m_bonus_data[i].bonus_type].x * 8f + m_texture_offset[m_bonus_data[i].bonus_type].y * 64f;
   m_particles[i].size = m_particle_emitter.maxSize;
   m_particles[i].color = particle_color[m_bonus_data[i].bonus_type];
   Color color = m_particles[i].color;
   color.a = m_bonus_data[i].alpha;
   m_particles[i].color = color;
   m_particles[i].velocity = new Vector3(0, 0, 0.1f);
  }
 }

 public virtual void EmitBonusParticle(eBonusType bonus_type, Vector3 spawn_pos)
 {
  // When all 100 slots are full, the bonus is silently dropped.
  if (m_bonus_cnt < 100)
  {
   m_bonus_data[m_bonus_cnt].position = spawn_pos;
   m_bonus_data[m_bonus_cnt].bonus_type = (int)bonus_type;
   m_bonus_data[m_bonus_cnt].anim_time = 0;
   // New bonuses start invisible and unattracted; Update fades them in.
   m_bonus_data[m_bonus_cnt].alpha = 0;
   m_bonus_data[m_bonus_cnt].magnet_speed = Vector3.zero;
   m_bonus_data[m_bonus_cnt].player = 0;
   m_bonus_cnt++;
   PrepareParticles();
   m_particle_emitter.particles = m_particles;
  }
 }

 /// <summary>
 /// Linear scan over live bonuses only.
 /// </summary>
 public virtual bool IsBonusTypeSpawned(eBonusType _bonus_type)
 {
  for (int i = 0; i < m_bonus_cnt; i++)
  {
   if (m_bonus_data[i].bonus_type == (int)_bonus_type)
   {
    return true;
   }
  }
  return false;
 }
 
 public virtual void Main()
 {}
}
