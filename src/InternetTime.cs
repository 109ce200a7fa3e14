using System;

/// <summary>
/// The current time in UTC, taken from the device's clock.
/// </summary>
public static class InternetTime
{
	public static DateTime UTCNow
	{
		get
		{
			return DateTime.UtcNow;
		}
	}
}
