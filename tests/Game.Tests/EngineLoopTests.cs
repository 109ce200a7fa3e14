using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EngineLoopTests : GameTest
	{
		[Fact]
		public void SimpleRotateTurnsItsTransformEachFrame()
		{
			var rotate = new GameObject("spinner").AddComponent<SimpleRotate>();
			Frames(30);
			// Time.time after 30 frames of 1/30 s is one second: the angles are the speed.
			Vector3 angles = rotate.transform.localEulerAngles;
			Assert.Equal(20f, angles.x, 1);
			Assert.Equal(15f, angles.y, 1);
			Assert.Equal(5f, angles.z, 1);
		}
	}
}
