using System;

/// <summary>
/// An entry of DestroyableTemplatesList.destroyable_list. No file reads a field of it.
/// </summary>
[Serializable]
public class DestroyableTemplateInfo
{
}
