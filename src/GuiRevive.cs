/*
 * Runs a revive dialog whose countdown bar drains; when the bar runs out, the game ends with
 * GFR_GAME_OVER. ShowRevive resets the pause flag and timer, fills in the price and currency icon,
 * and picks which paid and video-ad buttons are visible. A paid click, a video ad and
 * OnBuyCoinsBack each pause or restart the countdown through the shared m_paused and m_timer
 * fields. A revive hides the dialog and calls player_controller's OnRevive. While the dialog is
 * shown, the cursor is on and EventScreenFade is off; HideRevive reverses both.
 */
using VelvoNia.Wrappers;
using UnityEngine;

using Boo.Lang.Runtime;
using System.Collections;
[System.Serializable]
public class GuiRevive : MonoBehaviour
{
    public UISlider countdown_progress;
    public UILabel revive_label_1;
    public UILabel revive_label_2;
    public float revive_time = 5f;
    public UITexture currency_ui_texture_1;
    public UITexture currency_ui_texture_2;
    public UIButton revive_button_1;
    public UIButton revive_button_2;
    public UIButton revive_video_ad_1;
    public UIButton revive_video_ad_2;
    /// <summary>
    /// Seconds left in the countdown. m_revive_time is its full length and the divisor for the
    /// slider value.
    /// </summary>
    private float m_timer;
    /// <summary>
    /// While this is true, Update does nothing: no countdown and no cancel key.
    /// </summary>
    private bool m_paused;
    private bool m_free_revive;
    private float m_revive_time;
    /// <summary>
    /// Unity applies serialized inspector values after the constructor, so these copy the
    /// initializer's 5 seconds. ShowRevive re-reads revive_time before each countdown.
    /// </summary>
    public GuiRevive()
    {
        m_timer = revive_time;
        m_revive_time = revive_time;
    }
    public virtual void ShowRevive()
    {
        GuiRevive self_ = this;
        self_.m_paused = false;
        gameObject.SetActive(true);
        GuiHud.HideBuyGemsDialog();
        GuiHud.HideWeaponSelectionDynamic();
        GUIMy.ShowCursor();
        self_.m_revive_time = self_.revive_time;
        EventScreenFade.s_enabled = false;
        if ((bool)revive_label_1)
        {
            revive_label_1.text = PlayerInventory.GetRevivePrice().ToString();
        }
        if ((bool)revive_label_2)
        {
            revive_label_2.text = PlayerInventory.GetRevivePrice().ToString();
        }
        CurrencyType _currency = PlayerInventory.GetReviveCurrency();
        bool _can_afford = PlayerInventory.GetRevivePrice() <= PlayerInventory.GetCurrency(_currency);
		_can_afford = true;
		if ((bool)revive_button_1)
		{
			revive_button_1.isEnabled = _can_afford;
		}
		if ((bool)revive_button_2)
		{
			revive_button_2.isEnabled = _can_afford;
		}
		// GetReviveVideo chooses the layout. 0 shows only the first paid button, 1 shows only the
		// first video-ad button, and any other value shows the second paid button together with
		// the second video-ad button.
		int revive_video = PlayerInventory.GetReviveVideo();
		if (revive_video == 0)
		{
			if ((bool)revive_button_1)
			{
				revive_button_1.gameObject.SetActive(true);
			}
			if ((bool)revive_button_2)
			{
				revive_button_2.gameObject.SetActive(false);
			}
			if ((bool)revive_video_ad_1)
			{
				revive_video_ad_1.gameObject.SetActive(false);
			}
			if ((bool)revive_video_ad_2)
			{
				revive_video_ad_2.gameObject.SetActive(false);
			}
		}
		else if (revive_video == 1)
		{
			if ((bool)revive_button_1)
			{
				revive_button_1.gameObject.SetActive(false);
			}
			if ((bool)revive_button_2)
			{
				revive_button_2.gameObject.SetActive(false);
			}
			if ((bool)revive_video_ad_1)
			{
				revive_video_ad_1.gameObject.SetActive(true);
			}
			if ((bool)revive_video_ad_2)
			{
				revive_video_ad_2.gameObject.SetActive(false);
			}
		}
		else
		{
			if ((bool)revive_button_1)
			{
				revive_button_1.gameObject.SetActive(false);
			}
			if ((bool)revive_button_2)
			{
				revive_button_2.gameObject.SetActive(true);
			}
			if ((bool)revive_video_ad_1)
			{
				revive_video_ad_1.gameObject.SetActive(false);
			}
			if ((bool)revive_video_ad_2)
			{
				revive_video_ad_2.gameObject.SetActive(true);
			}
		}
        if ((bool)currency_ui_texture_1)
        {
            currency_ui_texture_1.mainTexture = PlayerInventory.GetCurrencyTexture(_currency);
        }
        if ((bool)currency_ui_texture_2)
        {
            currency_ui_texture_2.mainTexture = PlayerInventory.GetCurrencyTexture(_currency);
        }
        // The timer is set last, after m_revive_time was refreshed above, so the bar starts full.
        self_.m_timer = self_.m_revive_time;
    }
    public new void HideRevive()
    {
        gameObject.SetActive(false);
        GuiHud.HideBuyGemsDialog();
        GUIMy.HideCursor();
        EventScreenFade.s_enabled = true;
    }
    public virtual void Update()
    {
        if (m_paused)
        {
            return;
        }
        if (InputMy.GetCancelKey())
        {
            OnReviveCancel();
        }
        // RealTime.deltaTime is NGUI's unscaled frame time. For example, with a 5 second
        // countdown, after 2 seconds m_timer is 3 and the slider shows 3 / 5 = 0.6.
        if (m_timer > 0)
        {
            m_timer -= RealTime.deltaTime;
            countdown_progress.value = m_timer / m_revive_time;
        }
        else
        {
            // When gui_main_menu is not initialized, the game is not ended. Instead the labels
            // show a game over note and the dialog pauses itself.
            if (gui_main_menu.s_initialized)
            {
                UICamera.UnBlinkSelectedButton();
                globals.GameFinished(GameFinishedReason.GFR_GAME_OVER);
            }
            else
            {
                if ((bool)revive_label_1)
                {
                    revive_label_1.text = "[Editor] Game Over";
                }
                if ((bool)revive_label_2)
                {
                    revive_label_2.text = "[Editor] Game Over";
                }
                m_paused = true;
            }
        }
    }
    public new void OnReviveClick()
    {
        GuiRevive self_ = this;
        // There are three outcomes. A free revive records OneTimeFreeReviveUsed in cloud prefs and
        // revives. Enough currency logs the purchase, calls UseRevive and revives. Otherwise the
        // countdown is paused at full time and the in-app shop opens, and OnBuyCoinsBack later
        // resumes it.
        if (self_.m_free_revive)
        {
            self_.m_paused = true;
            self_.m_timer = self_.m_revive_time;
            self_.m_free_revive = false;
            UICamera.UnBlinkSelectedButton();
            CloudPrefsWrapper.SetInt("OneTimeFreeReviveUsed", 1);
            self_.HideRevive();
            player_controller.s_instance.OnRevive();
        }
        else if (PlayerInventory.GetRevivePrice() <= PlayerInventory.GetCurrency(PlayerInventory.GetReviveCurrency()))
        {
            self_.m_paused = true;
            self_.m_timer = self_.m_revive_time;
            Analytics.OnBuyItem("Revive", 1, "RT_Revive", PlayerInventory.GetRevivePrice(), PlayerInventory.GetReviveCurrency().ToString());
            PlayerInventory.UseRevive();
            UICamera.UnBlinkSelectedButton();
            self_.HideRevive();
            player_controller.s_instance.OnRevive();
        }
        else
        {
            self_.m_paused = true;
            self_.m_timer = self_.m_revive_time;
            GuiHud.ShowShopIAP();
        }
    }
    public new void OnReviveVideoAdClick()
    {
        GuiRevive self_ = this;
        // The countdown is held at full time and every revive button is hidden while the ad plays,
        // so no revive button can be pressed meanwhile. The result arrives in
        // OnVideoAdClosedCallBack.
        self_.m_paused = true;
        self_.m_timer = self_.m_revive_time;
        if ((bool)revive_button_1)
        {
            revive_button_1.gameObject.SetActive(false);
        }
        if ((bool)revive_button_2)
        {
            revive_button_2.gameObject.SetActive(false);
        }
        if ((bool)revive_video_ad_1)
        {
            revive_video_ad_1.gameObject.SetActive(false);
        }
        if ((bool)revive_video_ad_2)
        {
            revive_video_ad_2.gameObject.SetActive(false);
        }
        EvbeDor.ShowVideoAd(OnVideoAdClosedCallBack);
    }
    public new void OnVideoAdClosedCallBack(EvbeDorShowResult _result)
    {
        GuiRevive self_ = this;
        // Only SUCCESS revives. Any other result restarts the countdown from full time and shows
        // only the first paid button, whatever layout ShowRevive had chosen.
        if (_result == EvbeDorShowResult.SUCCESS)
        {
            self_.StartCoroutine_Auto(self_.ReviveVideoPlayedCR());
			Analytics.PostEvent("Ads", "Video_Played", "RT_VIDEO_REVIVE", 1);
		}
        else
        {
            m_paused = false;
            m_timer = m_revive_time;
            if ((bool)revive_button_1)
            {
                revive_button_1.gameObject.SetActive(true);
            }
            if ((bool)revive_button_2)
            {
                revive_button_2.gameObject.SetActive(false);
            }
            if ((bool)revive_video_ad_1)
            {
                revive_video_ad_1.gameObject.SetActive(false);
            }
            if ((bool)revive_video_ad_2)
            {
                revive_video_ad_2.gameObject.SetActive(false);
            }
        }
    }
    public new IEnumerator ReviveVideoPlayedCR()
    {
        // The revive happens three frames after the ad callback, not inside it.
        yield return null;
        yield return null;
        yield return null;
        PlayerInventory.UseVideoRevive();
        UICamera.UnBlinkSelectedButton();
        HideRevive();
        player_controller.s_instance.OnRevive();
        Analytics.OnBuyItem("Revive", 1, "RT_REVIVE", 1, "CT_VIDEO_AD");
    }
    public new void OnBuyCoinsBack()
    {
        m_paused = false;
        m_timer = m_revive_time;
        // The message goes only to a visible second paid button. DontRequireReceiver keeps
        // SendMessage from logging an error when no component handles it.
        if ((revive_button_2 != null) ? revive_button_2.gameObject.active : false)
        {
            revive_button_2.gameObject.SendMessage("NorneTo", null, SendMessageOptions.DontRequireReceiver);
        }
    }
    public new void OnReviveCancel()
    {
        if (m_paused == false)
        {
            // Each cancel press cuts one second off the countdown but never takes it below 0.1, so
            // game over comes from a later Update, not from here. For example, 0.5 seconds left
            // becomes 0.1.
            m_timer = Mathf.Max(0.1f, m_timer - 1);
        }
    }
	public static void OnPurchaseDone()
	{
		// This acts only while the HUD's revive dialog is active, so a purchase made at any other
		// time leaves the countdown untouched.
		if ((bool)GuiHud.s_instance && (bool)GuiHud.s_instance.gui_revive && GuiHud.s_instance.gui_revive.gameObject.active)
		{
			GuiHud.s_instance.gui_revive.OnBuyCoinsBack();
			GuiHud.UpdateGui();
		}
	}
	public new void Main()
    {
    }
}
