/*
 * Builds a few objects by hand and drives single components directly, without booting the game, to
 * check rules the menus and flights rest on: mission part order, event forwarding, rewards parsed
 * from JSON, and a land vehicle's move. Each test asserts on static or component state right after
 * its own setup.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Rules of the game that its menus and flights rest on: unlock order, event chains, rewards read from data.
	/// </summary>
	public class RulesTests : GameTest
	{
		[Fact]
		public void MissionPartsUnlockInTheOrderOfTheirObjectNames()
		{
			GameObject root = new GameObject("1_missions");
			// Kept inactive so the Missions component added below wakes only on activation, with
			// all three parts already attached.
			root.SetActive(false);
			// The expected order is a, b, C: "Part_C" comes after "part_b" only if case is
			// ignored.
			string[] names = { "part_b", "Part_C", "part_a" };
			MissionId[] ids = { MissionId.BERLIN_2, MissionId.BERLIN_4, MissionId.BERLIN_1 };
			for (int i = 0; i < names.Length; i++)
			{
				GameObject part = new GameObject(names[i]);
				part.transform.parent = root.transform;
				part.AddComponent<MissionPartData>().mission_part = new MissionPart(ids[i], 1, 0);
			}
			root.AddComponent<Missions>();
			root.SetActive(true);
			Assert.Equal(new[] { MissionId.BERLIN_1, MissionId.BERLIN_2, MissionId.BERLIN_4 }, System.Array.ConvertAll(Missions.s_mission_part_list, p => p.mission_part.mission_id));
		}

		[Fact]
		public void AnEventListRunsEachListedEventsOwnHandler()
		{
			GameObject target = new GameObject("target");
			// Starts inactive, so only the activate event can turn it on.
			target.SetActive(false);
			EventActivate activate = new GameObject("activate").AddComponent<EventActivate>();
			activate.activate_objects = new[] { target };
			EventRunList list = new GameObject("list").AddComponent<EventRunList>();
			// The entry names just an object; the list runs that object's own EventActivate
			// handler.
			list.run_events_list = new[] { new EventRunList.EventRunInfo { send_to_object = activate.gameObject } };
			list.OnRunEvent();
			Assert.True(target.activeSelf);
		}

		[Fact]
		public void RewardsAreReadFromGameDataJson()
		{
			var rewards = Reward.DeserializeRewards("[{\"Reward_Type\":\"RT_GEMS\",\"Reward\":25,\"Condition\":3}]");
			Assert.Single(rewards);
			Assert.Equal(RewardType.RT_GEMS, rewards[0].reward_type);
			Assert.Equal(25, rewards[0].reward);
			Assert.Equal(3, rewards[0].condition);
		}

		[Fact]
		public void ALandVehicleDrivesToTheGroundUnderTheFinger()
		{
			GameObject cam = new GameObject("camera");
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 50, -50);
			// Looks at the origin from 50 up and 50 back, 45 degrees down.
			cam.transform.rotation = Quaternion.LookRotation(-cam.transform.position);
			camera_movement.s_camera_transform = cam.transform;
			GameObject ground = new GameObject("ground");
			ground.layer = 28;
			// A flat box at y 0 serves as the ground.
			ground.AddComponent<BoxCollider>().size = new Vector3(1000, 0, 1000);
			PlatformUtils.InitTouch();
			VehicleController7 vehicle = new GameObject("vehicle").AddComponent<VehicleController7>();
			vehicle.linked_model_root = new GameObject("model");
			vehicle.transform.position = new Vector3(0, 5, 100);
			vehicle.FixedUpdate();
			// One FixedUpdate takes the vehicle from (0, 5, 100) onto the ground (y 0, three
			// decimals) and past z 0.
			Assert.Equal(0, vehicle.transform.position.y, 3);
			Assert.True(vehicle.transform.position.z < 0);
		}
	}
}
