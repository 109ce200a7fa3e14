using System;

/// <summary>
/// What a difficulty changes in the look of a level (QualityManager.dif_medium, dif_hard).
/// </summary>
[Serializable]
public class VisualVariantInfo
{
	public bool snow;
}
