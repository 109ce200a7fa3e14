/*
 * A single info dialog driven through the static ShowInfoStatic and HideInfoStatic, which do
 * nothing when no instance exists. Visibility is controlled by toggling the parent object. The
 * update button is shown only for MPT_UPDATE, and in that case OnUpdateClick opens the stored
 * link.
 */
using UnityEngine;

public class GuiMissionInfoPage : MonoBehaviour
{
	private MessagePageType m_type = MessagePageType.MPT_OK;
	
	public UILabel message_label = null;
	
	public UILabel caption_label = null;
	
	public UIButton update_button = null;

	public static GuiMissionInfoPage s_instance = null;	
	
	public virtual void Awake()
	{
		s_instance = this;
		// make sure this dialog box is not visible at startup
		gameObject.transform.parent.gameObject.SetActive(false);
	}
	
	public virtual void OnDestroy()
	{
		s_instance = null;
	}		
	
	public static void ShowInfoStatic(string _message_caption, string _message_text, MessagePageType _message_page_type)
	{
		if (s_instance != null)
		{
			s_instance.ShowInfo(_message_caption, _message_text, _message_page_type);
		}
	}
	
	public static void HideInfoStatic()
	{
		if (s_instance != null)
		{	
			s_instance.HideInfo();
		}
	}
	
	private void HideInfo()
	{			
		// Hiding an already hidden dialog leaves the parent alone but still hides the update
		// button.
		if (gameObject.activeInHierarchy)
		{
			gameObject.transform.parent.gameObject.SetActive(false);
		}
		if (update_button)
		{
			update_button.gameObject.SetActive(false);
		}
	}	
	
	private void ShowInfo(string _message_caption, string _message_text, MessagePageType _message_page_type)
	{
		// Remembering the earlier state lets repeated calls change the text without restarting the
		// fade-in, which plays only when the dialog was hidden.
		bool state = gameObject.activeInHierarchy; 
		if (!state)
		{
			gameObject.transform.parent.gameObject.SetActive(true);
		}
		m_type = _message_page_type;
		
		if (!state)
		{
			TweenAlpha tween = (TweenAlpha)(gameObject.GetComponent(typeof(TweenAlpha)));
			if (tween)
			{		
				tween.ResetToBeginning();
				tween.PlayForward();
			}		
		}
		
		if (message_label)
		{
			message_label.text = _message_text;
		}
		if (caption_label)
		{
			caption_label.text = _message_caption;
		}
		if (update_button)
		{
			// Set on every show, so a later message of another type hides a button that an earlier
			// update message showed.
			update_button.gameObject.SetActive(m_type == MessagePageType.MPT_UPDATE);
		}
	}	
	
	public virtual void OnUpdateClick()
	{
		if (m_type == MessagePageType.MPT_UPDATE)
		{
			Application.OpenURL(globals.s_aa2_full_version_link);
		}
	}	
}
