/*
 * Keeps an energy-cost label attached to the mission item currently selected in the main menu,
 * matching that item's scale and fading with its selection sprite.
 */
using UnityEngine;

public class GuiMissionEnergyInfo : MonoBehaviour
{
	public UILabel energy_label = null;
	private UIWidget m_widget = null;
	
	private GuiMissionItem m_last_sel_mission_item = null;
	private TweenAlpha m_tween_alpha = null;

	public virtual void Awake()
	{
		m_widget = (UIWidget)(gameObject.GetComponent(typeof(UIWidget)));
	}

	public virtual void UpdateGui()
	{
	}	
	
	public virtual void Update()
	{
		if (!GuiMainMenu.s_instance) return;
		
		GuiMissionItem mission_item = GuiMainMenu.s_instance.GetSelectedMisionItem();
		if ((mission_item)&&(energy_label))
		{
			// Text, tween and position are refreshed only when the selection changes; for example,
			// a cost of 3 gives "-3", placed 0.02 units below the item.
			if (m_last_sel_mission_item != mission_item)
			{
				m_last_sel_mission_item = mission_item;
				UISprite ui_sprite = mission_item.mission_selection_ui_sprite;
				if (ui_sprite)
				{
					m_tween_alpha = (TweenAlpha)(ui_sprite.GetComponent(typeof(TweenAlpha)));
				}
				energy_label.text = "-" + mission_item.GetEnergyCost();
				transform.position = mission_item.transform.position;
				transform.position = transform.position + new Vector3(0.0f, -0.02f, 0.0f);
			}
			
			transform.localScale = mission_item.transform.localScale;	
			
			if ((m_tween_alpha)&&(m_widget))
			{
				// Copied every frame so the label follows the sprite's fade.
				m_widget.alpha = m_tween_alpha.value;
			}
		}
	}	
	
}
