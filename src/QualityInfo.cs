/*
 * Holds the graphics feature switches for one platform tier and applies, copies, compares and
 * edits them. ApplyQuality only disables the listed objects. CopyFrom and IsEqual cover the same
 * fourteen fields and skip platform_type and disable_objects, so a new setting has to be added to
 * both. The GUI methods draw one toggle row per flag, stacking rows with a shared static cursor.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;


[Serializable]
public class QualityInfo
{
	public QualityPlatform platform_type = QualityPlatform.iPhone4;
	public int scene_lod;
	public int shader_lod_n;
	public bool use_specular = true;
	public bool use_clouds = true;
	public bool use_street_refraction;
	public bool use_street_reflection = true;
	public bool use_thunder_lightning;
	public bool use_rain_splashes;
	public bool use_rain_falling;
	public bool use_fog;
	public bool use_snow;
	public bool use_dynamic_shadows;
	public int shadow_map_size = 1024;
	public bool use_bloom = true;
	public GameObject[] disable_objects;
	/// <summary>
	/// Marks the top of the next GUI row. It is static, so every instance shares it, and
	/// OnGuiQualitySettings resets it to 0.
	/// </summary>
	[NonSerialized]
	public static int s_gui_y_pos;
	[NonSerialized]
	public static int s_gui_row_height = 45;
	
	
	public virtual void  ApplyQuality (  ){
		var i = 0;
		for ( ; i < Extensions.get_length(disable_objects); i++ )
		{
			disable_objects[ i ].SetActive(false);
		}
	}
	
	
	public virtual void  CopyFrom ( QualityInfo  _quality_info  )
	{
		this.use_specular = _quality_info.use_specular;
		this.use_clouds = _quality_info.use_clouds;
		this.use_street_refraction = _quality_info.use_street_refraction;
		this.use_street_reflection = _quality_info.use_street_reflection;
		this.use_thunder_lightning = _quality_info.use_thunder_lightning;
		this.use_rain_splashes = _quality_info.use_rain_splashes;
		this.use_rain_falling = _quality_info.use_rain_falling;
		this.use_fog = _quality_info.use_fog;
		this.use_snow = _quality_info.use_snow;
		this.use_bloom = _quality_info.use_bloom;
		this.use_dynamic_shadows = _quality_info.use_dynamic_shadows;
		this.shadow_map_size = _quality_info.shadow_map_size;
		this.scene_lod = _quality_info.scene_lod;
		this.shader_lod_n = _quality_info.shader_lod_n;
	}
	
	
	public virtual bool  IsEqual ( QualityInfo  _quality_info  )
	{
		return ( (this.use_specular == _quality_info.use_specular) && (this.use_clouds == _quality_info.use_clouds) && (this.use_street_refraction == _quality_info.use_street_refraction) && (this.use_street_reflection == _quality_info.use_street_reflection) && (this.use_thunder_lightning == _quality_info.use_thunder_lightning) && (this.use_rain_splashes == _quality_info.use_rain_splashes) && (this.use_rain_falling == _quality_info.use_rain_falling) && (this.use_fog == _quality_info.use_fog) && (this.use_snow == _quality_info.use_snow) && (this.use_bloom == _quality_info.use_bloom) && (this.shadow_map_size == _quality_info.shadow_map_size) && (this.use_dynamic_shadows == _quality_info.use_dynamic_shadows) && (this.scene_lod == _quality_info.scene_lod) && (this.shader_lod_n == _quality_info.shader_lod_n) );
	}
	
	
	/// <summary>
	/// Difficulty variants override only the snow flag.
	/// </summary>
	public virtual void  UpdateByVisualVariantInfo ( VisualVariantInfo  _variant_info  )
	{
		this.use_snow = _variant_info.snow;
	}
	
	
	public virtual bool  OnGuiQualityProperty ( bool  _property, string  _property_name  )
	{
		// Draws a background box, then the toggle in the same 50-wide cell with a blank caption,
		// and the label in a 250-wide cell to its right.
		GUIMy.Rectangle( PlatformUtils.GuiRect(0, s_gui_y_pos, 50, s_gui_row_height));
		var get_clouds = GUI.Toggle( PlatformUtils.GuiRect(0, s_gui_y_pos, 50, s_gui_row_height), _property, " ");
		GUI.Label( PlatformUtils.GuiRect(50, s_gui_y_pos, 250, s_gui_row_height), _property_name);
		// Rows stack downward: with the default height of 45, the fourth row starts at y 135.
		s_gui_y_pos += s_gui_row_height;
		return get_clouds;
	}
	
	
	public virtual void  OnGuiQualitySettings (  )
	{
		// Resets the shared cursor so the list starts at the top on each GUI pass. Ten flags are
		// editable here; bloom, shadow map size and the LOD values are not.
		s_gui_y_pos = 0;
		this.use_specular = OnGuiQualityProperty( this.use_specular, "Specular");
		this.use_clouds = OnGuiQualityProperty( this.use_clouds, "Clouds");
		this.use_street_reflection = OnGuiQualityProperty( this.use_street_reflection, "Reflection");
		this.use_street_refraction = OnGuiQualityProperty( this.use_street_refraction, "Refraction");
		this.use_thunder_lightning = OnGuiQualityProperty( this.use_thunder_lightning, "Thunder Lightning");
		this.use_rain_splashes = OnGuiQualityProperty( this.use_rain_splashes, "Rain splashes");
		this.use_rain_falling = OnGuiQualityProperty( this.use_rain_falling, "Rain falling");
		this.use_fog = OnGuiQualityProperty( this.use_fog, "Fog");
		this.use_snow = OnGuiQualityProperty( this.use_snow, "Snow");
		this.use_dynamic_shadows = OnGuiQualityProperty( this.use_dynamic_shadows, "Shadows");
	}
	
	
}
