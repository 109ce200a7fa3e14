/*
 * Shows and hides one menu page together with its linked objects: ActivatePage switches on the
 * optional parent, the page, activate_other and activate_others_list and hides
 * deactivate_others_list, while DeactivatePage reverses each of those steps. Activation also
 * records page_type in the shared static s_active_page_type, notifies the page through messages
 * and runs extra hooks for the objectives, shop and arcade map pages.
 */
using UnityEngine;

public class GuiMenuPage : MonoBehaviour
{
	public eGuiMenuPageType page_type = eGuiMenuPageType.GMP_NONE;
	
	public eGuiMenuPageType next_page_type = eGuiMenuPageType.GMP_NONE;
	
	public bool pop_up = false;
	
	public bool remove_from_stack = false;
	
	public bool activate_parent = false;
	
	public GameObject activate_other = null;
	
	public GameObject[] activate_others_list = null;
	
	public GameObject[] deactivate_others_list = null;	
	
	/// <summary>
	/// Shared by all pages and set on activation, but DeactivatePage does not clear it, so it keeps
	/// the last activated type.
	/// </summary>
	public static eGuiMenuPageType s_active_page_type = eGuiMenuPageType.GMP_NONE;	
	
	public virtual void ActivatePage()
	{
		if (activate_parent)
		{
			if (transform.parent)
			{
				transform.parent.gameObject.SetActive(true);
			}
		}		
		gameObject.SetActive(true);
		if (activate_other)
		{
			activate_other.SetActive(true);
		}
		
		// activate other page sections
		if (activate_others_list != null)
		{
			for (int i = 0; i < activate_others_list.Length; i++)
			{
				if (activate_others_list[i])
				{
					activate_others_list[i].SetActive(true);
				}			
			}
		}
		
		// deactivate other page sections
		if (deactivate_others_list != null)
		{
			for (int i = 0; i < deactivate_others_list.Length; i++)
			{
				if (deactivate_others_list[i])
				{
					deactivate_others_list[i].SetActive(false);
				}			
			}
		}
		
		s_active_page_type = page_type;
		
		// Sent after the objects above are switched on, so the page and its children are already
		// active when they receive it.
		gameObject.BroadcastMessage("ResetAnchors", null,  SendMessageOptions.DontRequireReceiver);

		if ((page_type == eGuiMenuPageType.GMP_ARCADE_OBJECTIVES)||(page_type == eGuiMenuPageType.GMP_SURVIVAL_OBJECTIVES))
		{
			gameObject.SendMessage("OnUpdateFromSelectedMission", null,  SendMessageOptions.DontRequireReceiver);
		}
		
		if ((GuiShop.s_instance)&&(page_type == eGuiMenuPageType.GMP_SHOP_WEAPONS))
		{
			GuiShop.s_instance.OnShowShop();
		}
		
		if (page_type == eGuiMenuPageType.GMP_ARCADE_MAP)
		{
			GuiMainMenu.s_instance.OnArcadeSelected();
		}
		
		// Sent last, so receivers see the page fully set up, including the shared page type.
		gameObject.SendMessage("OnMenuPageActivated", null,  SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void DeactivatePage()
	{
		// Sent first, while the page is still active and before anything is hidden.
		gameObject.SendMessage("OnMenuPageDeactivated", null,  SendMessageOptions.DontRequireReceiver);
		
		if (activate_parent)
		{
			if (transform.parent)
			{
				transform.parent.gameObject.SetActive(false);
			}
		}		
		gameObject.SetActive(false);
		if (activate_other)
		{
			activate_other.SetActive(false);
		}
		
		// deactivate other page sections
		if (activate_others_list != null)
		{
			for (int i = 0; i < activate_others_list.Length; i++)
			{
				if (activate_others_list[i])
				{
					activate_others_list[i].SetActive(false);
				}			
			}
		}
		
		// reactivate sections hidden by this page
		if (deactivate_others_list != null)
		{
			for (int i = 0; i < deactivate_others_list.Length; i++)
			{
				if (deactivate_others_list[i])
				{
					deactivate_others_list[i].SetActive(true);
				}			
			}
		}		
	}	
}
