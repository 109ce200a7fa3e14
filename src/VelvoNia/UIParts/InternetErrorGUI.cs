using UnityEngine;
using VelvoNia.Helpers;

namespace VelvoNia.UIParts
{
	/// <summary>
	/// The "no internet" panel of the events screen. GuiEvents shows it while the connection checker
	/// finds no connection; it hides itself once the connection is back.
	/// </summary>
	public class InternetErrorGUI : MonoBehaviour
	{
		public virtual void Update()
		{
			if (ConnectionChecker.Instance != null && ConnectionChecker.Connected)
				gameObject.SetActive(false);
		}
	}
}
