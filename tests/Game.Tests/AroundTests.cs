/*
 * The jobs around the game: analytics, intro video, the debug build's dispatch menu and keys, logic blocks, tween
 * sequences, data recorder, cannon mini-game, utilities. The scene timeline runs in the tutorial's test (MenuTests).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AlleTo.DataRecorder;
using AlleTo.DataRecorder.BackEnd;
using AlleTo.DataRecorder.FrontEnd;
using EvveRen.Logic;
using EvveRen.Variable;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.StandIn.Android;
using Xunit;

namespace Game.Tests
{
	public class AroundTests
	{
		// A fresh start straight into a scene of the debug build, or into one that build fills as a scene file would.
		static GameHost Load(string scene, Action build = null)
		{
			return Boot.Start(null, scene, build);
		}

		/// <summary>
		/// The list is read under a lock on the list itself, because Contains enumerates it.
		/// </summary>
		static bool Printed(string line) { lock (Boot.Printed) { return Boot.Printed.Contains(line); } }

		[Fact]
		public void RunAndScoreReachTheAnalytics()
		{
			GameHost game = Boot.Home(Boot.Returning());
			game.Run("flash HomeScreen RunButtonClicked", "wait 3");
			// Pressing Run tags the tutorial screen within the three seconds waited.
			Assert.Contains("tagScreen GameplayTutorial", LocalyticsPlugin.Calls);
			Player.Instance.Die(DeathType.Wall);
			game.Run("wait 4");
			// Single fails on none and on more than one, so a duplicate summary event fails this
			// test too.
			string summary = LocalyticsPlugin.Calls.Single(c => c.StartsWith("tagEventWithAttributes Game-Play-Summary "));
			// Dying at a wall with nothing collected puts each figure in its lowest bucket.
			// Substring from the first brace drops the command and event name, so only the JSON
			// attributes are compared.
			Assert.Equal("{\"Summary-Sparks\":\"0-99\",\"Summary-Distance\":\"0-999\",\"Summary-Score\":\"0-999\",\"Summary-Death-Cause\":\"Wall\",\"Summary-Levelup\":\"0\"}",
				summary.Substring(summary.IndexOf('{')));
			Assert.Contains(LocalyticsPlugin.Calls, c => c.StartsWith("tagEventWithAttributes Game-Play {\"Gameplay-Skills\":"));
		}

		[Fact]
		public void IntroVideoEndStartsTheGame()
		{
			GameHost game = Boot.Home(Boot.Returning());
			Manager<VideoManager>.Instance.PlayVideo("intro", "mp4", false, true, false);
			game.Run("wait 3");
			Assert.True(Printed("video> play Videos/intro.mp4"));
			Assert.Equal(typeof(PlayerRunState), Player.Instance.CurrentState);

			// A fresh boot, so the second case starts clean. With the Me screen open, the video is
			// stopped rather than played to its end, and the player stays in the spawn state.
			game = Boot.Home(Boot.Returning());
			game.Run("flash HomeScreen MeButtonClicked", "wait 0.1");
			Manager<VideoManager>.Instance.PlayVideo("intro", "mp4", false, true, false);
			game.Run("wait 3");
			Assert.True(Printed("video> stop Videos/intro.mp4"));
			Assert.Equal(typeof(PlayerSpawnState), Player.Instance.CurrentState);
		}

		[Fact]
		public void DispatchButtonsLoadTheirScenesAndKeysSetTheTimeScale()
		{
			GameHost game = Load(DebugScenes.Dispatch);
			// Each gui line presses the button with that label. The waits give the next GUI pass
			// and the scene load time to happen.
			game.Run("gui Localytics", "gui Init", "gui Tag Event + Attributes", "wait 0.1");
			Assert.Equal("LocalyticsTestScene", Application.loadedLevelName);
			// Assert.Equal compares the whole sequence in order, so opening the Localytics scene
			// must itself add no call.
			Assert.Equal(new[] { "init", "tagEventWithAttributes even fancier event {\"key\":\"value\",\"another\":\"one\"}" }, LocalyticsPlugin.Calls);
			game.Run("gui BACK", "wait 0.1", "gui Bluetooth", "wait 0.1");
			Assert.Equal(BandScenes.TestScene, Application.loadedLevelName);
			game.Run("gui BACK", "wait 0.1", "gui Play Game", "wait 3");
			Assert.Equal(Preloader.WORLD, Application.loadedLevelName);
			// The world scene has no back button, unlike the two test scenes above.
			Assert.Null(GameObject.Find("BackButton"));
			game.Run("key UpArrow", "wait 0.1");
			// UpArrow speeds time up to 5, and DownArrow slows it to 0.5.
			Assert.Equal(5f, Time.timeScale);
			game.Run("key DownArrow", "wait 0.1");
			Assert.Equal(0.5f, Time.timeScale);
		}

		static LogicReference Ref(GameObject go) { return new LogicReference { gameObject = go }; }

		static VariableContainer Value(VariableType type, object value)
		{
			VariableContainer container = new VariableContainer { Type = type };
			container.Value = value;
			return container;
		}

		[Fact]
		public void LogicSwitchAndTriggerRunTheirActionsOnBoundVariablesAndZones()
		{
			GameHost game = Boot.Home(Boot.Returning());
			Camera camera = new GameObject("Camera").AddComponent<Camera>();
			GameObject door = new GameObject("Door"), gate = new GameObject("Gate");
			// Both targets start inactive, so activeSelf shows whether an action ran.
			door.SetActive(false);
			gate.SetActive(false);
			VariableBehaviour fov = new GameObject("Fov").AddComponent<VariableBehaviour>();
			fov.Container = new VariableContainer();
			fov.Type = VariableType.Float;
			fov.GameObjectBinding = camera.gameObject;
			fov.ComponentBinding = camera;
			fov.PropertyBinding = "fieldOfView";
			// Over 90 degrees: open the door and set the field of view back to 60.
			LogicSwitch logic = new GameObject("Switch").AddComponent<LogicSwitch>();
			CompareVariableCondition wide = logic.gameObject.AddComponent<CompareVariableCondition>();
			wide.Variable = fov;
			wide.Condition = VariableCompare.Bigger;
			wide.Reference = VariableReference.Value;
			wide.Container = Value(VariableType.Float, 90f);
			ActivateAction open = logic.gameObject.AddComponent<ActivateAction>();
			open.targets = new[] { Ref(door) };
			ModifyVariableAction back = logic.gameObject.AddComponent<ModifyVariableAction>();
			back.Target = fov;
			back.Reference1 = VariableReference.Value;
			back.Container1 = Value(VariableType.Float, 60f);
			logic.condition = wide;
			logic.onTrue = new LogicAction[] { open, back };
			// A zone on the track that opens the gate when the Player enters it.
			GameObject zone = new GameObject("Zone");
			zone.transform.position = new Vector3(0f, 0f, 10f);
			zone.AddComponent<BoxCollider>().isTrigger = true;
			ActivateAction pass = zone.AddComponent<ActivateAction>();
			pass.targets = new[] { Ref(gate) };
			zone.AddComponent<Trigger>().onEnter = pass;
			// The same zone as a LogicSwitch's trigger condition: the player inside it opens the door.
			zone.AddComponent<EvveRen.EventRouter>();
			LogicSwitch inside = new GameObject("Inside").AddComponent<LogicSwitch>();
			TriggerCondition entered = inside.gameObject.AddComponent<TriggerCondition>();
			entered.target = Ref(Player.Instance.gameObject);
			entered.trigger = Ref(zone);
			ActivateAction enter = inside.gameObject.AddComponent<ActivateAction>();
			enter.targets = new[] { Ref(door) };
			inside.condition = entered;
			inside.onTrue = new LogicAction[] { enter };
			// The field of view starts at no more than 90, and the player is still outside the
			// zone, so nothing opens.
			game.Run("wait 0.5");
			Assert.False(door.activeSelf);
			// 100 is over 90, so the switch runs both actions in onTrue order: the door opens, and
			// then the field of view goes back to 60.
			camera.fieldOfView = 100f;
			game.Run("wait 0.2");
			Assert.True(door.activeSelf);
			Assert.Equal(60f, camera.fieldOfView);
			// The gate opens only when the Player enters the zone at z = 10, and it has not
			// started running yet.
			Assert.False(gate.activeSelf);
			// The door is closed again, and the field of view is now 60, so the first switch
			// cannot reopen it. An open door after the run must therefore come from the trigger
			// condition.
			door.SetActive(false);
			// Running carries the Player into the zone within a second, which fires both the
			// Trigger on the gate and the second switch on the door.
			game.Run("flash HomeScreen RunButtonClicked", "wait 1");
			Assert.True(gate.activeSelf && door.activeSelf);
		}

		[Fact]
		public void TweenSequenceRunsItsTweensInTurnAndLoops()
		{
			GameObject box = null;
			GameHost game = Load("Test", () =>
			{
				box = new GameObject("Box");
				TweenSequence sequence = new GameObject("Sequence").AddComponent<TweenSequence>();
				sequence.loopTweens = true;
				TweenObject up = Tween(sequence, box, new Vector3(0f, 5f, 0f));
				up.doRotateTo = true;
				up.stayAtPosition = false;
				up.rotateTo = new TweenObject.TweenRotateTo { objectToTween = box, rotation = new Vector3(0f, 90f, 0f), time = 1f };
				Tween(sequence, box, Vector3.zero);
			});
			// After the 1 s delay, linear, one second each: up and turn, then down, then up and down again (the loop).
			List<double> heights = new List<double>();
			// With linear one-second tweens, half-way is 2.5. Math.Round rounds a midpoint to the
			// even number, so it reads as 2. The trace runs 0 (still in the delay), 2 and 5 going
			// up, 2 and 0 coming down, 5 after the full second of the loop's up, then 2 and 0.
			foreach (string wait in new[] { "wait 1", "wait 0.5", "wait 0.5", "wait 0.5", "wait 0.5", "wait 1", "wait 0.5", "wait 0.5" })
			{
				game.Run(wait);
				heights.Add(Math.Round(box.transform.position.y));
			}
			Assert.Equal(new double[] { 0, 2, 5, 2, 0, 5, 2, 0 }, heights);
			// No tween turns the box back, so the first tween's 90 degree turn holds through the
			// loop. The 3 is the precision in decimal places.
			Assert.Equal(90f, box.transform.eulerAngles.y, 3);
		}

		static TweenObject Tween(TweenSequence sequence, GameObject target, Vector3 position)
		{
			TweenObject tween = new GameObject("Tween").AddComponent<TweenObject>();
			// Each tween is made a child of the sequence's object. Up is made first and runs
			// first, as the heights above expect.
			tween.transform.parent = sequence.transform;
			tween.moveTo = new TweenObject.TweenMoveTo { objectToTween = target, position = position, time = 1f };
			return tween;
		}

		[Fact]
		public void RecordingReadsBackWhatItWrites()
		{
			Boot.Start();
			Recorder recorder = new GameObject("Recorder").AddComponent<Recorder>();
			recorder.frameRate = 10;
			// Three frames at 10 frames a second. The later asserts read back totalFrames as 3.
			Recording recording = new Recording(recorder, 3);
			recording.AddFirstFrameProperty(new FrameProperty { i = 0, p = "0,1,2", t = 1 });
			recording.AddProperty(2, new FrameProperty { i = 1, p = "1.5,0,0,0,90,0", t = 5 });
			recording.f[2].rt = 0.2f;
			string json = recording.ToString();
			Recording back = Recording.ParseRecording(json);
			// Printing the parsed recording gives the same text, so parsing and printing lose
			// nothing between them.
			Assert.Equal(json, back.ToString());
			Assert.Equal(3, back.totalFrames);
			// The value given to AddFirstFrameProperty is read back from z.sp[0].
			Assert.Equal("0,1,2", back.z.sp[0].p);
			// ParseRecording gets only the text, so the recorder is attached before
			// ApplyProperties can move its transform.
			back.SetRecorder(recorder);
			back.ApplyProperties(back.GetClosestFrame(0.25f), null);
			// The frame found for 0.25 s is frame 2, the one given rt 0.2. The first three numbers
			// of its property become the local position.
			Assert.Equal(new Vector3(1.5f, 0f, 0f), recorder.transform.localPosition);
		}

		// The cannon under the screen centre; a touch in flight is ignored; the second shot takes what the first left.
		[Fact]
		public void CannonShotsCollectAndScoreInTurn()
		{
			GameHost game = Load(DebugScenes.Cannon);
			game.Run("wait 0.5");
			CannonScoreManager score = (CannonScoreManager)UnityEngine.Object.FindObjectOfType(typeof(CannonScoreManager));
			// Before any shot the result is low.
			Assert.Equal(CannonScoreManager.playerResult.low, score.result);
			GameObject ball = GameObject.Find("CannonBall");
			foreach (CannonScoreManager.playerResult result in new[] { CannonScoreManager.playerResult.medium, CannonScoreManager.playerResult.low })
			{
				// The second tap comes a second into the flight, and the ball still climbing past
				// y = 10 shows that it did not stop or restart the shot.
				game.Run("tap 320 568", "wait 1", "tap");
				Assert.True(ball.transform.position.y > 10f);
				game.Run("wait 8");
				Assert.Equal(result, score.result);
				// The count is 2 after both shots. The second shot hides nothing more, which is
				// why it scores low where the first scored medium.
				Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => !r.enabled));
				// After eight seconds the ball is back at its start, ready for the next shot.
				Assert.Equal(new Vector3(0f, 0f, 1f), ball.transform.position);
			}
		}

		[Fact]
		public void WebServiceJsonAndXmlServeTheirCallers()
		{
			GameHost game = Boot.Start();
			string answer = null;
			// A failed call sets "error". That text has no needUpdate, so the assert below fails
			// instead of the wait running on.
			WebService.Call(GameHost.FirmwareUrl + "verifyFirmware/1/5", call => answer = call.CheckCall() ? call.WWW.text : "error");
			// The answer comes through a callback, so the test steps one frame at a time with a 5
			// ms sleep between. It gives up after 200 tries, at least a second of sleeping, and a
			// null answer then fails below.
			for (int i = 0; i < 200 && answer == null; i++)
			{
				Thread.Sleep(5);
				game.Frames(1);
			}
			Assert.True((bool)JSonManager.ToData(answer)["needUpdate"]);
			// Single quotes and a block comment still parse, so the reader accepts this looser
			// JSON.
			Assert.Equal(5, JSonManager.ToObject<Dictionary<string, int>>("{'a': 5 /* five */}")["a"]);
			XMLNode root = new XMLNode(), item = new XMLNode();
			item["_text"] = "hello";
			root["item"] = new XMLNodeList { item };
			// The path steps through the node name, the list index and the text key, each
			// separated by a greater-than sign.
			Assert.Equal("hello", root.GetValue("item>0>_text"));
			// Given only the name, GetNodeValue yields the first item's text too.
			Assert.Equal("hello", XMLUtil.GetNodeValue(root, "item"));
		}
	}
}
