using System;
using UnityEngine;

/// <summary>
/// The level's graphic extras and the quality they are shown at: QualityManager hands it the
/// QualityInfo of the device (UpdateByQuality) and it switches each extra's objects on or off.
/// Bloom reads the info back (GetQualityInfo); destroyable takes the freeze shader from here.
/// </summary>
[Serializable]
public class RenderSettingsMy : MonoBehaviour
{
	public Shader freeze_shader;
	public GameObject[] clouds_objects = new GameObject[0];
	public GameObject[] street_reflection_objects = new GameObject[0];
	public GameObject[] street_refraction_objects = new GameObject[0];
	public GameObject[] thunder_lightning_objects = new GameObject[0];
	public GameObject[] rain_splashes_objects = new GameObject[0];
	public GameObject[] rain_falling_objects = new GameObject[0];
	public GameObject[] fog_objects = new GameObject[0];
	public GameObject[] snow_objects = new GameObject[0];
	public GameObject[] dynamic_shadows_objects = new GameObject[0];

	[NonSerialized]
	public static RenderSettingsMy s_instance;

	private QualityInfo m_quality_info;

	public virtual void Awake()
	{
		s_instance = this;
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public static Shader GetFreezeShader()
	{
		return s_instance ? s_instance.freeze_shader : null;
	}

	/// <summary>
	/// True on an OpenGL ES 3 device.
	/// </summary>
	public static bool IsGLES3()
	{
		string version = SystemInfo.graphicsDeviceVersion;
		return version != null && version.StartsWith("OpenGL ES 3", StringComparison.Ordinal);
	}

	public virtual QualityInfo GetQualityInfo()
	{
		return m_quality_info;
	}

	public virtual void UpdateByQuality(QualityInfo _quality_info)
	{
		if (_quality_info == null)
			return;
		if (m_quality_info == null)
			m_quality_info = new QualityInfo();
		m_quality_info.CopyFrom(_quality_info);
		SetActive(clouds_objects, m_quality_info.use_clouds);
		SetActive(street_reflection_objects, m_quality_info.use_street_reflection);
		SetActive(street_refraction_objects, m_quality_info.use_street_refraction);
		SetActive(thunder_lightning_objects, m_quality_info.use_thunder_lightning);
		SetActive(rain_splashes_objects, m_quality_info.use_rain_splashes);
		SetActive(rain_falling_objects, m_quality_info.use_rain_falling);
		SetActive(fog_objects, m_quality_info.use_fog);
		SetActive(snow_objects, m_quality_info.use_snow);
		SetActive(dynamic_shadows_objects, m_quality_info.use_dynamic_shadows);
	}

	private static void SetActive(GameObject[] _objects, bool _active)
	{
		if (_objects == null)
			return;
		for (int i = 0; i < _objects.Length; i++)
		{
			if (_objects[i])
				_objects[i].SetActive(_active);
		}
	}

	/// <summary>
	/// The debug page of the pause menu: toggles for the current settings, applied as they change.
	/// </summary>
	public static void OnGuiQualitySettings()
	{
		if (!s_instance || s_instance.m_quality_info == null)
			return;
		QualityInfo before = new QualityInfo();
		before.CopyFrom(s_instance.m_quality_info);
		s_instance.m_quality_info.OnGuiQualitySettings();
		if (!before.IsEqual(s_instance.m_quality_info))
			s_instance.UpdateByQuality(s_instance.m_quality_info);
	}
}
