using UnityEngine;

namespace VelvoNia.UIParts
{
	/// <summary>
	/// The page where the player gives the name the leaderboards show. OK takes the name from the
	/// name label when it is long enough and stores it in the player's record, which the framework
	/// then saves and uploads; Cancel leaves the name as it was.
	/// </summary>
	public class PlayerNickNamePageGUI : MonoBehaviour
	{
		public UILabel nick_name_label = null;
		public int min_length = 3;
		public int max_length = 16;

		public virtual void OnEnable()
		{
			if (nick_name_label && GlobalEx.player != null && !string.IsNullOrEmpty(GlobalEx.player.Name))
				nick_name_label.text = GlobalEx.player.Name;
		}

		public virtual void Show()
		{
			gameObject.SetActive(true);
		}

		public virtual void OnOk()
		{
			string nick_name = nick_name_label ? nick_name_label.text.Trim() : string.Empty;
			if (nick_name.Length < min_length || nick_name.Length > max_length || GlobalEx.player == null)
				return;
			if (GlobalEx.player.Name != nick_name)
			{
				GlobalEx.player.Name = nick_name;
				GlobalEx.player.Saved = false;
				GlobalEx.player.Uploaded = false;
			}
			gameObject.SetActive(false);
		}

		public virtual void OnCancel()
		{
			gameObject.SetActive(false);
		}
	}
}
