// Stand-in for UnityScript.Lang.Extensions (the UnityScript runtime's `array.length`; not rebuilt).
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(this System.Array a)
		{
			return a.Length;
		}
	}
}
