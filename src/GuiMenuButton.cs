/*
 * Handles a menu button press by switching the main menu to activate_page_type after two guards,
 * then optionally sending a named message to that page.
 */
using UnityEngine;

public class GuiMenuButton : MonoBehaviour
{	
	public eGuiMenuPageType activate_page_type = eGuiMenuPageType.GMP_NONE;
	
	public string callFunctionAfterEnable = string.Empty;
	
	public virtual void OnClick()
	{
		// The weapons shop stays closed until the first mission has been played.
		if (activate_page_type == eGuiMenuPageType.GMP_SHOP_WEAPONS) {
			if (Missions.s_played_first_mission == false) {
				return;	
			}
		}
		
		if (activate_page_type == eGuiMenuPageType.GMP_SPECIAL_BACK)
		{
			if (GuiBillingDialog.IsActive() || GuiMainMenu.IsMenuTutorialActive())
			{
				return;
			}
		}
		GuiMainMenu.ActivateMenuPage(activate_page_type);
		if (callFunctionAfterEnable != string.Empty)
		{
			GuiMenuPage page = GuiMainMenu.FindMenuPage(activate_page_type);
			if (page)
			{
				page.SendMessage(callFunctionAfterEnable, SendMessageOptions.DontRequireReceiver);
			}	
		}
	}
}
