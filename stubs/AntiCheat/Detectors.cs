// Stand-in for the namespace CodeStage.AntiCheat.Detectors (anti-cheat plug-in; not rebuilt).
namespace CodeStage.AntiCheat.Detectors
{
	// The game only imports this namespace (`using`) and starts no detector, so nothing reports
	// cheating. This internal marker makes the namespace exist for the importing files.
	internal static class DetectorsNamespace
	{
	}
}
