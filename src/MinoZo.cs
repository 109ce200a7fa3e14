/// <summary>
/// The same enum parsing as LanvoraJSON.parseEnum, under the name some callers use.
/// </summary>
public static class MinoZo
{
	public static T parseEnum<T>( string _value )
	{
		return LanvoraJSON.parseEnum<T>( _value );
	}
}
