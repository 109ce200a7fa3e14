// Stand-in for NGUI's Localization (UI plug-in; not rebuilt): the key lookup of localized texts.
public static class Localization
{
	// No localization file ships with the game's code and the game does not route these keys
	// through its own TextsLibrary, so every key is missing, and NGUI gives back a missing key itself.
	public static string Get(string key)
	{
		return key;
	}
}
