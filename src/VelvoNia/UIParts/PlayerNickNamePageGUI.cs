using UnityEngine;

namespace VelvoNia.UIParts
{
	/// <summary>
	/// The page where the player gives the name the leaderboards show (GuiEventDetails holds it).
	/// </summary>
	public class PlayerNickNamePageGUI : MonoBehaviour
	{
	}
}
