using UnityEngine;

/// <summary>
/// One health bar of GuiHud: the enemy it follows (null while free) and the bar's widgets.
/// </summary>
public class EnemyHealthHud
{
	public destroyable m_enemy_destroyable;
	public Transform m_enemy_health_root;
	public UILabel m_enemy_health_label;
	public UISlider m_enemy_health_slider;
}
