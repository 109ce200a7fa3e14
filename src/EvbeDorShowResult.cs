/// <summary>
/// How a video ad ended: watched to the end, or not shown.
/// </summary>
public enum EvbeDorShowResult
{
	SUCCESS,
	FAILED
}
