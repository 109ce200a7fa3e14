using System;

/// <summary>
/// An entry of DestroyableTemplatesList.shared_lightmap_list. No file reads a field of it.
/// </summary>
[Serializable]
public class DestroyableSharedLightmaps
{
}
