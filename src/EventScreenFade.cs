using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the screen to black over fade_out_len seconds and back over fade_in_len, with a
/// full-screen widget whose alpha it drives. Callers that swap the scene under the black screen
/// (TailGunnerController) run OnRunEvent as a coroutine and wait fade_out_len. While s_enabled is
/// off (pause, revive screens) the widget stays hidden; the fade keeps its time.
/// </summary>
[Serializable]
public class EventScreenFade : EventBase
{
	public UIWidget fade_widget;
	public float fade_out_len = 0.5f;
	public float fade_in_len = 0.5f;

	[NonSerialized]
	public static bool s_enabled = true;

	public virtual void Awake()
	{
		SetFade(0);
	}

	public virtual IEnumerator OnRunEvent()
	{
		// The fade runs on this object, so a caller that stops (TailGunnerController switches itself
		// off as the fade ends) does not leave the screen dark.
		yield return StartCoroutine(FadeCR());
	}

	private IEnumerator FadeCR()
	{
		float timer = 0;
		while (timer < fade_out_len)
		{
			SetFade(timer / fade_out_len);
			timer += Time.deltaTime;
			yield return null;
		}
		SetFade(1);
		timer = fade_in_len;
		while (timer > 0)
		{
			SetFade(timer / fade_in_len);
			timer -= Time.deltaTime;
			yield return null;
		}
		SetFade(0);
	}

	private void SetFade(float _alpha)
	{
		if (!fade_widget)
			return;
		float alpha = s_enabled ? Mathf.Clamp01(_alpha) : 0;
		fade_widget.alpha = alpha;
		// A widget on an object of its own is switched off while clear.
		if (fade_widget.gameObject != gameObject && fade_widget.gameObject.activeSelf != (alpha > 0))
			fade_widget.gameObject.SetActive(alpha > 0);
	}
}
