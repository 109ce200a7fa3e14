using System;
using UnityEngine;

/// <summary>
/// The main menu's picture of the active plane: its selection texture, its name and whether it is
/// owned.
/// </summary>
[Serializable]
public class GuiShopPlaneIcon : MonoBehaviour
{
	public UITexture plane_ui_texture = null;
	public UILabel plane_name_label = null;
	// Shown while the active plane is not owned.
	public GameObject locked_root = null;

	public virtual void UpdateGui()
	{
		if (!player_controller.s_instance || player_controller.s_instance.plane_models_list == null)
			return;
		PlayerPlaneModel plane = player_controller.s_instance.GetActivePlaneModel();
		if (!plane)
			return;
		if (plane_ui_texture)
			plane_ui_texture.mainTexture = plane.selection_texture;
		if (plane_name_label)
			plane_name_label.text = Localization.Get(plane.plane_name);
		if (locked_root)
			locked_root.SetActive(!plane.IsPurchased());
	}
}
