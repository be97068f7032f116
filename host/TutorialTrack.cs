/*
 * The tutorial run's section (generator container "Tutorial"): one long straight section whose EvveRen Scene, on its
 * first trigger zone, runs in turn as the player reaches it: the jump gesture, "Great" once the player jumps, at the
 * second zone the energy-cell prompt (its OK highlights the battery, the battery's tap closes it), then the tutorial
 * completed. A wall across the road further on ends the run.
 */
using EvveRen;
using EvveRen.Logic;
using EvveRen.Scene;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class TutorialTrack
	{
		// Distances from the section's start: its length, the jump zone, the energy-cell zone, the wall.
		const float Length = 500f, Jump = 10f, Battery = 60f, Wall = 480f;

		public static GameObject Section()
		{
			GameObject section = Track.Section(Track.Tutorial, Length);
			Track.Box(section, "Wall", new Vector3(0f, 2f, Wall), new Vector3(Track.Width, 3f, 1f), false);
			GameObject start = Zone(section, "JumpZone", Jump), cell = Zone(section, "EnergyCellZone", Battery);

			// The clips follow each other on the player actor's track. A scene plays each clip every frame until it is done,
			// which the energy-cell prompt needs: its popup shows only once the prompt's movie has loaded, a frame after Enable.
			Scene scene = start.AddComponent<Scene>();
			scene.CreateActor().Type = LogicActor.LogicActorType.Player;
			Reached(scene, start);
			TutorialHUDAction gesture = Clip<TutorialHUDAction>(scene);
			gesture.action = TutorialHUDAction.TutorialAction.SwipeUp;
			gesture.label = Text("Tuto1_Jump");
			Clip<PlayerStateCondition>(scene).StateName = typeof(PlayerJumpState);
			Clip<TutorialGreatAction>(scene).label = Text("Tuto1_Great");
			Reached(scene, cell);
			TutorialScanAction battery = Clip<TutorialScanAction>(scene);
			battery.imageLabel = "Battery";
			battery.label = Text("Tuto2_EnergyCell");
			battery.completeOnClick = false;
			battery.wait = true;
			Clip<TutorialCompletedAction>(scene);
			scene.Activated = true;
			return section;
		}

		// The logic block of a new clip placed after the last one.
		static T Clip<T>(Scene scene) where T : LogicBlock
		{
			SceneTrack track = scene.Actors[0].Tracks[0];
			SceneClip clip = scene.CreateClip(typeof(T), track, track.clips.Count * SceneClip.DEFAULT_SIZE);
			return (T)(clip is ActionClip ? (LogicBlock)((ActionClip)clip).action : ((ConditionClip)clip).condition);
		}

		// Waits for the player inside the zone.
		static void Reached(Scene scene, GameObject zone)
		{
			TriggerCondition inside = Clip<TriggerCondition>(scene);
			inside.target.type = ReferenceType.Actor;
			inside.target.actor = scene.Actors[0];
			inside.trigger.gameObject = zone;
		}

		static TextID Text(string id)
		{
			return new TextID { bundleID = "Tutorial_Crate", id = id };
		}

		// A trigger zone across the road, 10 m deep, that reports its triggers.
		static GameObject Zone(GameObject section, string name, float z)
		{
			GameObject zone = Track.Box(section, name, new Vector3(0f, 1.5f, z + 5f), new Vector3(Track.Width, 3f, 10f), true);
			zone.AddComponent<EventRouter>();
			return zone;
		}
	}
}
