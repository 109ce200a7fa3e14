/*
 * Chooses and applies the graphics settings for the running device. Awake registers the instance,
 * loads the saved tier and applies the matching QualityInfo, falling back through lower Android
 * tiers and then PC_Mac. It then hands a difficulty-adjusted copy to the scene's RenderSettingsMy.
 * Static helpers set Unity's quality level once per run, cycle the render resolution through fixed
 * ratios and toggle the frame-rate cap, saving choices to PlayerPrefs. Because of
 * ExecuteInEditMode, Awake also runs in the editor.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
[ExecuteInEditMode()]
public class QualityManager : MonoBehaviour
{
	public QualityPlatform editor_platform = QualityPlatform.PC_Mac;
	public eDifficulty difficulty_preview = eDifficulty.EASY;
	public VisualVariantInfo dif_medium = new VisualVariantInfo();
	public VisualVariantInfo dif_hard = new VisualVariantInfo();
	/// <summary>
	/// Entries are looked up by platform_type, and the first entry with a given type wins.
	/// </summary>
	public QualityInfo[] quality_list;
	private QualityInfo m_last_quality = new QualityInfo();
	private bool m_editor_first_time_set = true;
	private eDifficulty m_last_difficulty_preview = eDifficulty.EASY;
	[NonSerialized]
	public static QualityManager s_instance;
	[NonSerialized]
	public static bool s_anti_aliasing;
	/// <summary>
	/// Used as the default when no "s_settings_quality" value has been saved.
	/// </summary>
	[NonSerialized]
	public static QualityPlatform s_settings_quality = QualityPlatform.Android_5;
	[NonSerialized]
	private static bool s_quality_initialized;
	[NonSerialized]
	public static int s_screen_orig_max;
	[NonSerialized]
	public static int s_screen_orig_min;
	/// <summary>
	/// Render-size multipliers chosen by s_screen_res_ratio_ix; index 0 is full size.
	/// </summary>
	[NonSerialized]
	public static float[] s_screen_res_ratios = new float[3]{1.0f,0.75f,0.5f};
	[NonSerialized]
	public static int s_screen_res_ratio_ix;
	
	
	public virtual void  Awake (  )
	{
		QualityManager.s_instance = this;
		// InitQuality may already have loaded the saved tier, in which case reading it again is
		// skipped.
		if ( QualityManager.s_quality_initialized == false )
		{
			QualityManager.s_settings_quality = (QualityPlatform)(PlayerPrefs.GetInt("s_settings_quality", (int)(QualityManager.s_settings_quality)));
		}
		ApplyQuality();
	}
	
	
	/// <summary>
	/// Clears only the instance reference; the once-per-run flag and the recorded screen values
	/// stay set.
	/// </summary>
	public static  void  ClearStaticData (  )
	{
		QualityManager.s_instance = null;
	}
	
	
	public virtual void  ApplyQuality (  ){
		if ( Extensions.get_length(quality_list) == 0 )
		{
			return;
		}
		var platform_type = QualityPlatform.PC_Mac;
		platform_type = QualityManager.s_settings_quality;
		// For example, if Android_5 is saved but only Android_3 is in the list, 5 and 4 are
		// missing, so 3 is used. If no Android tier matches, PC_Mac is tried, and if neither
		// exists nothing is applied.
		if ( ( platform_type == QualityPlatform.Android_5 ) && ( GetPlatformQualityInfo( platform_type) == null ) )
		{
			platform_type = QualityPlatform.Android_4;
		}
		if ( ( platform_type == QualityPlatform.Android_4 ) && ( GetPlatformQualityInfo( platform_type) == null ) )
		{
			platform_type = QualityPlatform.Android_3;
		}
		if ( ( platform_type == QualityPlatform.Android_3 ) && ( GetPlatformQualityInfo( platform_type) == null ) )
		{
			platform_type = QualityPlatform.Android_2;
		}
		if ( ( platform_type == QualityPlatform.Android_2 ) && ( GetPlatformQualityInfo( platform_type) == null ) )
		{
			platform_type = QualityPlatform.Android_1;
		}
		var quality_info = GetPlatformQualityInfo(platform_type);
		if ( quality_info == null )
		{
			quality_info = GetPlatformQualityInfo(QualityPlatform.PC_Mac);
		}
		if ( quality_info != null )
		{
			quality_info.ApplyQuality();
			var render_settings = (RenderSettingsMy)(FindObjectOfType(typeof(RenderSettingsMy)));
			if ( render_settings )
			{
				var last_quality_changed = false;
				// Difficulty comes from the global setting. Medium and hard then override the snow
				// flag on a copy, leaving the quality_list entry unchanged.
				m_last_difficulty_preview = (eDifficulty)globals.s_difficulty;
				last_quality_changed = true;
				if ( last_quality_changed )
				{
					var tmp_quality_info = new QualityInfo();
					tmp_quality_info.CopyFrom(quality_info);
					if ( m_last_difficulty_preview == eDifficulty.MEDIUM )
					{
						tmp_quality_info.UpdateByVisualVariantInfo(dif_medium);
					}
					else if ( m_last_difficulty_preview == eDifficulty.HARD )
					{
						tmp_quality_info.UpdateByVisualVariantInfo(dif_hard);
					}
					m_last_quality.CopyFrom(tmp_quality_info);
					render_settings.UpdateByQuality(tmp_quality_info);
				}
			}
		}
	}
	
	
	public virtual QualityInfo  GetPlatformQualityInfo ( QualityPlatform  _platform_type  )
	{
		var i = 0;
		for ( ; i < Extensions.get_length(quality_list); i++ )
		{
			if ( quality_list[ i ].platform_type == _platform_type )
			{
				return quality_list[ i ];
			}
		}
		return null;
	}
	
	
	public static  bool  SetQualityLevel ( string  _quality_name  )
	{
		var q_names = QualitySettings.names;
		var i = 0;
		for ( ; i < Extensions.get_length(q_names); i++ )
		{
			// Matching is case-insensitive. Passing true also lets Unity apply changes that are
			// costly to switch, such as anti-aliasing.
			if ( String.Compare(q_names[ i ], _quality_name, true) == 0 )
			{
				Debug.Log( RuntimeServices.op_Addition("SetQualityLevel: ", _quality_name));
				QualitySettings.SetQualityLevel( i, true);
				return true;
			}
		}
		Debug.Log( RuntimeServices.op_Addition("SetQualityLevel NOT FOUND: ", _quality_name));
		return false;
	}
	
	
	public static  void  InitQuality (  )
	{
		// Runs once per process; later calls return immediately.
		if ( QualityManager.s_quality_initialized )
		{
			return;
		}
		QualityManager.s_quality_initialized = true;
		QualityManager.s_settings_quality = (QualityPlatform)(PlayerPrefs.GetInt("s_settings_quality", (int)(QualityManager.s_settings_quality)));
		// A saved cap from SetNextTargetFPS is used only when globals.s_debug is on; otherwise the
		// cap is 60.
		if ( globals.s_debug )
		{
			Application.targetFrameRate = PlayerPrefs.GetInt("s_screen_target_fps", 60);
		}
		else
		{
			Application.targetFrameRate = 60;
		}
		var screen_longer_side = Mathf.Max( PlatformUtils.GetScreenHeight(), PlatformUtils.GetScreenWidth());
		if ( RenderSettingsMy.IsGLES3() )
		{
			// For example, a GLES3 device with a 1920-pixel long side and 1024 MB of memory gets
			// Fast, while the same screen with 3000 MB gets Simple. Non-GLES3 devices get Fast
			// only at 480 pixels or less.
			if ( screen_longer_side <= 1280 || (SystemInfo.systemMemorySize >= 500 && SystemInfo.systemMemorySize <= 1100) )
			{
				QualitySettings.currentLevel = QualityLevel.Fast;
			}
			else
			{
				QualitySettings.currentLevel = QualityLevel.Simple;
			}
		}
		else
		{
			if ( screen_longer_side <= 480 )
			{
				QualitySettings.currentLevel = QualityLevel.Fast;
			}
			else
			{
				QualitySettings.currentLevel = QualityLevel.Simple;
			}
		}
		// Large, dense screens render at ratio index 1, three quarters of the native size.
		if ( (screen_longer_side >= 2000) && (PlatformUtils.GetScreenDPI() > 500) )
		{
			QualityManager.SetScreenResolutionFromRatio( 1);
		}
	}
	
	
	
	public static  void  SetNextScreenResolution (  )
	{
		// Steps through 0, 1 and 2, then wraps back to 0.
		var new_screen_res_ratio_ix = QualityManager.s_screen_res_ratio_ix;
		new_screen_res_ratio_ix++;
		if ( new_screen_res_ratio_ix >= Extensions.get_length(QualityManager.s_screen_res_ratios) )
		{
			new_screen_res_ratio_ix = 0;
		}
		QualityManager.SetScreenResolutionFromRatio( new_screen_res_ratio_ix);
		PlayerPrefs.SetInt("s_screen_res_ratio_ix", QualityManager.s_screen_res_ratio_ix);
	}
	
	
	
	public static  void  SetScreenResolutionFromRatio ( int  _new_screen_res_ratio_ix  )
	{
		// Zero means the native size has not been recorded yet. It is captured on the first call,
		// and every ratio scales that size rather than an already-reduced one.
		if ( QualityManager.s_screen_orig_max == 0 )
		{
			QualityManager.s_screen_orig_max = (PlatformUtils.IsLandscape() == false) ? (Screen.height) : (Screen.width);
			QualityManager.s_screen_orig_min = (PlatformUtils.IsLandscape() == false) ? (Screen.width) : (Screen.height);
		}
		// Out-of-range indices leave both the resolution and the index unchanged. For example, a
		// native landscape 2560×1440 at ratio 0.75 becomes 1920×1080 full screen; in portrait the
		// shorter side is passed as the width.
		if ( (_new_screen_res_ratio_ix >= 0) && (_new_screen_res_ratio_ix < Extensions.get_length(QualityManager.s_screen_res_ratios)) )
		{
			QualityManager.s_screen_res_ratio_ix = _new_screen_res_ratio_ix;
			var screen_max = (int)( QualityManager.s_screen_orig_max * QualityManager.GetScreenResolutionRatio() );
			var screen_min = (int)( QualityManager.s_screen_orig_min * QualityManager.GetScreenResolutionRatio() );
			if ( PlatformUtils.IsLandscape() == false )
			{
				Screen.SetResolution( screen_min, screen_max, true);
			}
			else
			{
				Screen.SetResolution( screen_max, screen_min, true);
			}
		}
	}
	
	
	public static  float  GetScreenResolutionRatio (  )
	{
		return QualityManager.s_screen_res_ratios[ QualityManager.s_screen_res_ratio_ix ];
	}
	
	
	
	public static  void  SetNextTargetFPS (  )
	{
		// Any value other than 30, including an uncapped one, switches the cap to 30.
		if ( Application.targetFrameRate == 30 )
		{
			Application.targetFrameRate = 60;
		}
		else
		{
			Application.targetFrameRate = 30;
		}
		PlayerPrefs.SetInt("s_screen_target_fps", Application.targetFrameRate);
	}
	
	
}
