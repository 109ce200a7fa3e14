/*
 * Checks that a three-item LanvoraTuple compares by item values: == and Equals follow the items,
 * and equal tuples share a hash code.
 */
using VelvoNia.Helpers;
using Xunit;

namespace Game.Tests
{
	public class HelpersTests : GameTest
	{
		[Fact]
		public void LanvoraTupleComparesByItemValues()
		{
			var a = new LanvoraTuple<int, string, bool>(1, "x", true);
			Assert.True(a == new LanvoraTuple<int, string, bool>(1, "x", true));
			// Only the string item differs.
			Assert.False(a.Equals(new LanvoraTuple<int, string, bool>(1, "y", true)));
			Assert.Equal(a.GetHashCode(), new LanvoraTuple<int, string, bool>(1, "x", true).GetHashCode());
		}
	}
}
