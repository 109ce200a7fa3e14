/*
 * A modal message dialog whose buttons depend on a MessagePageType. ShowModal stores the type,
 * replays the fade-in, fills the labels and activates the GMP_LEVEL_LOCKED menu page. Update then
 * shows or hides the buy, OK and back buttons every frame to match the stored type. The most
 * recently awakened instance is reachable through s_instance.
 */
using UnityEngine;

public class GuiMessagePage : MonoBehaviour
{
	private MessagePageType m_type = MessagePageType.MPT_OK;
	
	public UILabel message_label = null;
	
	public UILabel caption_label = null;	
	
	public UIButton buy_itunes_button = null;
	
	public UILabel buy_label = null;
	
	public UIButton back_button = null;
	
	public UIButton ok_button = null;

	public static GuiMessagePage s_instance = null;	
	
	public virtual void Awake()
	{
		s_instance = this;
	}
	
	public virtual void OnDestroy()
	{
		s_instance = null;
	}		
	
	public virtual void ShowModal(string _message_caption, string _message_text, MessagePageType _message_page_type)
	{
		m_type = _message_page_type;
		
		// The tween is restarted from the beginning, so the fade plays again on each call, even
		// while the dialog is already showing.
		TweenAlpha tween = (TweenAlpha)(gameObject.GetComponent(typeof(TweenAlpha)));
		if (tween)
		{		
			tween.ResetToBeginning();
			tween.PlayForward();
		}		
		
		if (message_label)
		{
			message_label.text = _message_text;
		}
		if (caption_label)
		{
			caption_label.text = _message_caption;
		}
		GuiMenuPage menu = GuiMainMenu.FindMenuPage(eGuiMenuPageType.GMP_LEVEL_LOCKED);
		if (menu)
		{			
			GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_LEVEL_LOCKED);
		}	
	}
	
	public virtual void Update()
	{
		// The buy button shows for any type except MPT_OK, the OK button only for MPT_OK, and the
		// back button for MPT_BUY or MPT_UPDATE; each button is toggled only when its current
		// state differs.
		if ((buy_itunes_button)&&(buy_itunes_button.gameObject.active != (m_type != MessagePageType.MPT_OK)))
		{	
			NGUITools.SetActive(buy_itunes_button.gameObject, (m_type != MessagePageType.MPT_OK));
		}
		
		if ((ok_button)&&((ok_button.gameObject.active) != (m_type == MessagePageType.MPT_OK)))
		{	
			NGUITools.SetActive(ok_button.gameObject, (m_type == MessagePageType.MPT_OK));
		}
				
		if ((back_button)&&((back_button.gameObject.active) != ((m_type == MessagePageType.MPT_BUY)||(m_type == MessagePageType.MPT_UPDATE))))
		{	
			NGUITools.SetActive(back_button.gameObject, (m_type == MessagePageType.MPT_BUY)||(m_type == MessagePageType.MPT_UPDATE));
		}
	}
	
	public virtual void OnBuyFullVersion()
	{
		Analytics.PostEvent("Buy_Full_Menu", "x", "x", 1);		
		Application.OpenURL(globals.s_aa2_full_version_link);
	}
	
	public virtual void OnRedirectITunes()
	{
		// MPT_UPDATE opens the stored link, MPT_LANDSCAPE hands off to the main menu's orientation
		// change, and other types do nothing.
		if (m_type == MessagePageType.MPT_UPDATE)
		{
			Application.OpenURL(globals.s_aa2_full_version_link);
		}
		if (m_type == MessagePageType.MPT_LANDSCAPE)
		{			
			if (GuiMainMenu.s_instance != null)
			{
				GuiMainMenu.s_instance.OnChangeOrientationFromConfirmDialog();
			}
		}
	}	
}
