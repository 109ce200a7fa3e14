using System;
using UnityEngine;

/// <summary>
/// The purchase dialog: shown by BillingSystem while the billing carrier handles a purchase or a
/// code, then shows the answer for result_time seconds (real time, so a paused world does not
/// hold it) and closes itself. The menu and the HUD each own one and call Init; the last one
/// initialised is the one shown. The dialog learns the answer from BillingSystem's finish callback,
/// which BillingSystem calls just before HideDialog.
/// </summary>
[Serializable]
public class GuiBillingDialog : MonoBehaviour
{
	// Shown and hidden as the dialog; this object when not set.
	public GameObject dialog_root = null;
	public GameObject progress_root = null;
	public GameObject result_root = null;
	public UILabel item_label = null;
	public UILabel result_label = null;
	public GameObject test_buttons_root = null;
	public float result_time = 2f;

	private enum State
	{
		Hidden,
		InProgress,
		Result
	}

	[NonSerialized]
	private static GuiBillingDialog s_instance = null;

	private State m_state = State.Hidden;
	private bool m_answered = false;
	private bool m_success = false;
	private float m_result_timer = 0;

	public virtual void Init()
	{
		s_instance = this;
		m_state = State.Hidden;
		SetVisible(false);
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public static void ShowDialog()
	{
		if (s_instance)
			s_instance.ShowDialogInternal();
	}

	public static void HideDialog()
	{
		if (s_instance)
			s_instance.HideDialogInternal();
	}

	/// <summary>
	/// True while the dialog is up, the answer included; the menu's back button waits for it.
	/// </summary>
	public static bool IsActive()
	{
		return s_instance && s_instance.m_state != State.Hidden;
	}

	/// <summary>
	/// The base billing carrier has no store to answer: the dialog's test-button root shows, in
	/// debug builds only.
	/// </summary>
	public static void ShowTestButtons()
	{
		if (s_instance && s_instance.test_buttons_root)
			s_instance.test_buttons_root.SetActive(globals.s_debug);
	}

	private void ShowDialogInternal()
	{
		if (m_state == State.InProgress)
			return;
		m_state = State.InProgress;
		m_answered = false;
		m_success = false;
		SetVisible(true);
		// A dialog under a hidden screen (the HUD's, while the menu is up) cannot show or close
		// itself: it stays out of the way.
		if (!GetRoot().activeInHierarchy)
		{
			m_state = State.Hidden;
			SetVisible(false);
			return;
		}
		if (progress_root)
			progress_root.SetActive(true);
		if (result_root)
			result_root.SetActive(false);
		if (test_buttons_root)
			test_buttons_root.SetActive(false);
		if (item_label)
			item_label.text = BillingSystem.s_billing_item ? Localization.Get(BillingSystem.s_billing_item.item_type.ToString()) : " ";
		GUIMy.ShowCursor();

		// BillingSystem calls its finish callback with the answer just before HideDialog.
		Action<bool> on_finished = BillingSystem.on_buy_finished_cb;
		BillingSystem.on_buy_finished_cb = (_success) =>
		{
			OnBillingFinished(_success);
			if (on_finished != null)
				on_finished(_success);
		};
	}

	private void OnBillingFinished(bool _success)
	{
		m_answered = true;
		m_success = _success;
	}

	private void HideDialogInternal()
	{
		if (m_state != State.InProgress)
			return;
		if (test_buttons_root)
			test_buttons_root.SetActive(false);
		// A restore or an unanswered request has no result to show.
		if (!m_answered || result_time <= 0)
		{
			Close();
			return;
		}
		m_state = State.Result;
		m_result_timer = result_time;
		if (progress_root)
			progress_root.SetActive(false);
		if (result_root)
			result_root.SetActive(true);
		if (result_label)
			result_label.text = Localization.Get(m_success ? "SID_Purchase_Successful" : "SID_Purchase_Failed");
	}

	private void Close()
	{
		m_state = State.Hidden;
		SetVisible(false);
	}

	public virtual void Update()
	{
		if (m_state != State.Result)
			return;
		m_result_timer -= RealTime.deltaTime;
		if (m_result_timer <= 0)
			Close();
	}

	private GameObject GetRoot()
	{
		return dialog_root ? dialog_root : gameObject;
	}

	private void SetVisible(bool _visible)
	{
		GetRoot().SetActive(_visible);
	}
}
