/*
 * Each instance reads the one player value picked by its type field and writes it as text to the
 * label and, for values with a fill, as a 0 to 1 fraction to the slider. Awake looks up any widget
 * the inspector left empty, and OnEnable then refreshes at once, so a shown widget starts with the
 * current value. Several types share one branch. The plane branches depend on the active plane
 * model picked up at the start of UpdateGui.
 */
using System;
using UnityEngine;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Wrappers;

/// <summary>
/// Shows one value of the player (type) on the label and slider found on this object or
/// set in the inspector: coins, gems, rank and its points, energy, scores, the active plane's name
/// and qualities, the run's kills... The main menu refreshes every GuiPlayerInfo of the menu
/// through UpdateGui. Values the game does not keep leave the widgets as they are.
/// </summary>
[Serializable]
public class GuiPlayerInfo : MonoBehaviour
{
	public GuiPlayerInfoType type = GuiPlayerInfoType.GPI_COINS;
	public UILabel label = null;
	public UISlider slider = null;

	/// <summary>
	/// Awake runs before OnEnable, so the first refresh already writes to the widgets looked up
	/// here.
	/// </summary>
	public virtual void Awake()
	{
		if (!label)
			label = (UILabel)GetComponent(typeof(UILabel));
		if (!slider)
			slider = (UISlider)GetComponent(typeof(UISlider));
	}

	public virtual void OnEnable()
	{
		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		// Null when there is no player controller or it has no plane list; the plane branches
		// below then leave their widgets unchanged.
		PlayerPlaneModel plane = (player_controller.s_instance && player_controller.s_instance.plane_models_list != null) ? player_controller.s_instance.GetActivePlaneModel() : null;
		switch (type)
		{
			// All three types print the same coin count.
			case GuiPlayerInfoType.GPI_COINS:
			case GuiPlayerInfoType.GPI_MONEY_COUNTER:
			case GuiPlayerInfoType.GPI_MONEY_COUNTER_ON_ENABLE:
				SetText(PlayerInventory.GetCoins().ToString());
				break;
			case GuiPlayerInfoType.GPI_GEMS:
			case GuiPlayerInfoType.GPI_INGOTS_COUNTER:
			case GuiPlayerInfoType.GPI_INGOTS_COUNTER_ON_ENABLE:
				SetText(PlayerInventory.GetGems().ToString());
				break;
			case GuiPlayerInfoType.GPI_EVENT_POINTS:
				SetText(PlayerInventory.GetEventPoints().ToString());
				break;
			case GuiPlayerInfoType.GPI_XP:
				// The cast drops any fraction, so an XP of 12.7 shows as 12.
				SetText(((int)PlayerInventory.GetXP()).ToString());
				SetSlider(PlayerInventory.GetCurrentRankSliderValue());
				break;
			case GuiPlayerInfoType.GPI_SCORE_MP:
				// One decimal place, so a multiplier of 2 shows as "x2.0".
				SetText("x" + PlayerInventory.GetScoreMP().ToString("f1"));
				break;
			case GuiPlayerInfoType.GPI_ENERGY_FUEL:
				SetText(PlayerInventory.GetEnergy() + "/" + PlayerInventory.GetMaxEnergy());
				// The float cast makes an energy of 3 out of 5 give 0.6; a max of 0 gives an empty
				// slider instead of a division by zero.
				SetSlider(PlayerInventory.GetMaxEnergy() > 0 ? (float)PlayerInventory.GetEnergy() / PlayerInventory.GetMaxEnergy() : 0);
				break;
			case GuiPlayerInfoType.GPI_SCORE_ARCADE:
				SetText(globals.GetScoreArcadeSum().ToString());
				break;
			case GuiPlayerInfoType.GPI_SCORE_SURVIVAL:
				SetText(ScorePrefs.GetInt(ScoreTypes.SURVIVAL, 0).ToString());
				break;
			case GuiPlayerInfoType.GPI_PLANE_NAME:
				if (plane)
					SetText(Localization.Get(plane.plane_name));
				break;
			case GuiPlayerInfoType.GPI_PLANE_HEALTH:
				if (plane)
				{
					SetText(((int)plane.health_gui).ToString());
					// Health is read on a 0 to 100 scale: 75 fills the slider to 0.75, and
					// anything above 100 is clamped to full by SetSlider.
					SetSlider(plane.health_gui / 100f);
				}
				break;
			case GuiPlayerInfoType.GPI_PLANE_ARMOR:
				if (plane)
				{
					SetText(((int)plane.armor_gui).ToString());
					SetSlider(plane.armor_gui / 100f);
				}
				break;
			case GuiPlayerInfoType.GPI_PLANE_ATTACK_POWER:
				if (plane)
				{
					SetText(plane.attack_power_gui.ToString("f1"));
					// The fill is relative to this plane's own maximum; a maximum of 0 gives an
					// empty slider.
					SetSlider(plane.attack_power_max > 0 ? plane.attack_power_gui / plane.attack_power_max : 0);
				}
				break;
			case GuiPlayerInfoType.GPI_CANNON_LEVEL:
				// Shown one-based: an upgrade level of 0 prints "1", and a negative value is
				// raised to 0 first, so it also prints "1".
				if (plane && plane.weapons_main != null && plane.weapons_main.Length > 0 && plane.weapons_main[0])
					SetText((Mathf.Max(0, plane.weapons_main[0].GetUpgradeOrAmmoEventHack()) + 1).ToString());
				break;
			case GuiPlayerInfoType.GPI_SURVIVAL_DISTANCE:
				SetText(globals.GetTraveledDistance() + " M");
				break;
			case GuiPlayerInfoType.GPI_SURVIVAL_MAX_DISTANCE:
				SetText(CloudPrefsWrapper.GetInt("s_max_distance_survival", 0) + " M");
				break;
			case GuiPlayerInfoType.GPI_SURVIVAL_DISTANCE_AND_MAX_DISTANCE:
				SetText(globals.GetTraveledDistance() + " M / " + CloudPrefsWrapper.GetInt("s_max_distance_survival", 0) + " M");
				break;
			case GuiPlayerInfoType.GPI_SURVIVAL_SCORE_AND_MAX_SCORE:
				SetText(globals.GetPlayerScore() + " / " + ScorePrefs.GetInt(ScoreTypes.SURVIVAL, 0));
				break;
			case GuiPlayerInfoType.GPI_SCREEN_RESOLUTION:
				SetText(Screen.width + "x" + Screen.height);
				break;
			case GuiPlayerInfoType.GPI_TARGET_FPS:
				SetText(Application.targetFrameRate.ToString());
				break;
			case GuiPlayerInfoType.GPI_CURRENT_RANK_POINTS:
				SetText(PlayerInventory.GetCurrentRankPoints().ToString());
				SetSlider(PlayerInventory.GetCurrentRankSliderValue());
				break;
			case GuiPlayerInfoType.GPI_NEXT_RANK_POINTS:
				SetText(PlayerInventory.GetNextRankTotalPoints().ToString());
				break;
			case GuiPlayerInfoType.GPI_CURRENT_AND_NEXT_RANK_POINTS:
				SetText(PlayerInventory.GetCurrentRankPoints() + "/" + PlayerInventory.GetNextRankTotalPoints());
				SetSlider(PlayerInventory.GetCurrentRankSliderValue());
				break;
			case GuiPlayerInfoType.GPI_RANK:
				SetText(PlayerInventory.GetRank().ToString());
				SetSlider(PlayerInventory.GetCurrentRankSliderValue());
				break;
			case GuiPlayerInfoType.GPI_NEXT_RANK:
				// Rank plus one, with no cap at a highest rank.
				SetText((PlayerInventory.GetRank() + 1).ToString());
				break;
			case GuiPlayerInfoType.GPI_AIR_ENEMY:
				// Null level stats leave the kill counts as they were.
				if (Stats.GetLevelStats() != null)
					SetText(Stats.GetLevelStats().GetValue(eEnemyType.ENEMY).ToString());
				break;
			case GuiPlayerInfoType.GPI_GROUND_ENEMY:
				if (Stats.GetLevelStats() != null)
					SetText(Stats.GetLevelStats().GetValue(eEnemyType.GROUND_ENEMY).ToString());
				break;
			case GuiPlayerInfoType.GPI_HOUSE:
				if (Stats.GetLevelStats() != null)
					SetText(Stats.GetLevelStats().GetValue(eEnemyType.BUILDING).ToString());
				break;
			case GuiPlayerInfoType.GPI_VERSION:
				SetText(GlobalEx.gameVersion);
				break;
			case GuiPlayerInfoType.GPI_MONO_HEAP:
				// GetTotalMemory(false) returns bytes without forcing a collection; the integer
				// division rounds down, so 3.5 MB shows as "3 MB".
				SetText((GC.GetTotalMemory(false) / (1024 * 1024)) + " MB");
				break;
			case GuiPlayerInfoType.GPI_LEVEL_NAME:
				SetText(globals.GetMissionName());
				break;
			case GuiPlayerInfoType.GPI_GLES_VERSION:
				SetText(RenderSettingsMy.IsGLES3() ? "GLES3" : "GLES2");
				break;
			default:
				// Stars, tester counts, photos and rank names are not kept by the game.
				break;
		}
	}

	private void SetText(string _text)
	{
		if (label)
			label.text = _text;
	}

	private void SetSlider(float _value)
	{
		// Every slider value is clamped, so 1.2 fills fully and -0.1 shows empty.
		if (slider)
			slider.value = Mathf.Clamp01(_value);
	}
}
