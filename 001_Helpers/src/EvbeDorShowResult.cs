/// <summary>
/// How a video ad ended: watched to the end, skipped, or not shown.
/// </summary>
public enum EvbeDorShowResult
{
	SUCCESS,
	FAILED
}
