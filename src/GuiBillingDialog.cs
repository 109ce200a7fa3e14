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
	public UILabel result_label = null;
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
	/// The base billing carrier asks for its test buttons; this dialog has none (no test answers a
	/// purchase).
	/// </summary>
	public static void ShowTestButtons()
	{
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
		if (!gameObject.activeInHierarchy)
		{
			m_state = State.Hidden;
			SetVisible(false);
			return;
		}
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
		// A restore or an unanswered request has no result to show.
		if (!m_answered || result_time <= 0)
		{
			Close();
			return;
		}
		m_state = State.Result;
		m_result_timer = result_time;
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

	private void SetVisible(bool _visible)
	{
		gameObject.SetActive(_visible);
	}
}
