/*
 * Starts the game through the host's own scene builders, in a fresh state: its own PlayerPrefs
 * file, the engine reset, and the game's static fields put back as they were before the first start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine.StandIn;

namespace Game.Tests
{
	public static class Boot
	{
		static readonly List<KeyValuePair<FieldInfo, object>> statics = Snapshot();
		public static readonly List<string> Printed = new List<string>();

		static Boot()
		{
			Output.Printed += line => { lock (Printed) { Printed.Add(line); } };
		}

		static List<KeyValuePair<FieldInfo, object>> Snapshot()
		{
			List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(BSFManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsInitOnly && !field.IsLiteral)
					{
						list.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
					}
				}
			}
			return list;
		}

		// A new start at scene (built by build when given); prefs names a PlayerPrefs file to keep between starts (a new empty one when null).
		public static GameHost Start(string prefs = null, string scene = Scenes.Loader, Action build = null)
		{
			foreach (KeyValuePair<FieldInfo, object> pair in statics)
			{
				pair.Key.SetValue(null, pair.Value);
			}
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
			lock (Printed) { Printed.Clear(); }
			GameHost game = new GameHost();
			game.Reset();
			if (build != null)
			{
				Engine.RegisterScene(scene, build);
			}
			game.Start(scene);
			return game;
		}

		public static long Today { get { return DateTime.Now.Ticks / TimeSpan.TicksPerDay; } }

		// A PlayerPrefs file holding json, kept between the starts that name it.
		public static string Prefs(string json)
		{
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
			File.WriteAllText(path, json);
			return path;
		}

		// A player past the tutorial who took today's reward.
		public static string Returning()
		{
			return Prefs("{\"TutorialDone\":1,\"DailyRewardDay\":" + Today + "}");
		}

		// A start through the intro loading and the two logos to home.
		public static GameHost Home(string prefs)
		{
			GameHost game = Start(prefs);
			game.Run("wait 3", "flash LogoRalreliaScreen OnAnimationOver", "wait 1", "flash LogoTorrotorScreen OnAnimationOver", "wait 1");
			return game;
		}

		public static void Run(this GameHost game, params string[] commands)
		{
			foreach (string command in commands)
			{
				game.Execute(command);
			}
		}
	}
}
