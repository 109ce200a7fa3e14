// Stand-in for NGUI's UILocalize (UI plug-in; not rebuilt): puts the localized text of its key on the label of its object.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	protected virtual void OnEnable()
	{
		OnLocalize();
	}

	public void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			label.text = Localization.Get(key);
		}
	}
}
