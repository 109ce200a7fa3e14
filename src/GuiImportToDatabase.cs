/*
 * Drives an import screen. On start it fills five labels with fixed table names, and each frame it
 * removes any HUD clone. The shop and missions handlers hide their button, set UploadData on their
 * target and then activate it, while the two events handlers only deactivate things.
 */
using UnityEngine;

[System.Serializable]
public class GuiImportToDatabase : MonoBehaviour {
	
	public UIButton import_shop_button;
	
	public UIButton import_mission_button;
	
	public UIButton import_events_button;
	
	public UIButton download_events_button;
	
	public BillingSystem shop;
	
	public Missions missions;
	
	public EventsList events;
		
	public UILabel dbTable_airplanes_label;
	
	public UILabel dbTable_events_label;

	public UILabel dbTable_missions_label;

	public UILabel dbTable_player_label;

	public UILabel dbTable_shop_label;

	/// <summary>
	/// Every label field must be assigned in the inspector, or these assignments throw on start.
	/// </summary>
	public virtual void Start () {
		this.dbTable_airplanes_label.text = "Airplanes_Android_19";
		this.dbTable_events_label.text = "Event_14_09_15";
		this.dbTable_missions_label.text = "Missions_Android_19_10";
		this.dbTable_player_label.text = "PlayerInventory_And_19_11";
		this.dbTable_shop_label.text = "Shop_Android_19";
	}

	/// <summary>
	/// GameObject.Find finds only active objects by name, and running every frame removes a HUD
	/// clone spawned at any time.
	/// </summary>
	public virtual void Update () {
		var hud = GameObject.Find("HUD(Clone)");
		if (hud ) {
			Destroy(hud);
		}
	}
	
	public virtual void ShopButtonClick () {
		NGUITools.SetActive(this.import_shop_button.gameObject, false);
		// The flag is set before activation, so it already holds when the shop object's enable and
		// start code first runs.
		this.shop.UploadData = true;
		NGUITools.SetActive(shop.gameObject, true);
	}
	
	public virtual void MissionsButtonClick () {
		NGUITools.SetActive(this.import_mission_button.gameObject, false);			
		this.missions.UploadData = true;
		NGUITools.SetActive(missions.gameObject, true);		
	}
	
	/// <summary>
	/// Unlike the shop and missions handlers, neither events handler sets an upload flag; both
	/// deactivate the events object and their own button.
	/// </summary>
	public virtual void EventsButtonClick () {
		NGUITools.SetActive(this.events.gameObject, false);
		NGUITools.SetActive(this.import_events_button.gameObject, false);
	}
	
	public virtual void EventsDownloadButtonClick () {
		NGUITools.SetActive(this.events.gameObject, false);
		NGUITools.SetActive(this.download_events_button.gameObject, false);
	}
	
	public virtual void Main () {
	}


}
