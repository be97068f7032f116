/*
 * Drives the engine stand-in: boots "00 - Loader", advances frames and turns the host's commands
 * (wait, flash, gui, type, swipe, tap, doubletap, key, band, drop, firmware, quit) into what Flash, the touch screen and
 * the band would send.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.StandIn.Android;
using UnityEngine.StandIn.Servers;

namespace Host
{
	public class GameHost
	{
		/// <summary>
		/// Shared by every GameHost and set only by the first Reset; the band test scene and the
		/// loader copy it into their Bluetooth managers' firmware server fields when they are
		/// built.
		/// </summary>
		public static string FirmwareUrl;

		// Launches the game at its first scene ("00 - Loader"; the debug build starts at "_Dispatch").
		public void Boot(string scene = Scenes.Loader)
		{
			Reset();
			Start(scene);
		}

		public void Reset()
		{
			Engine.Reset();
			Plugins.RegisterAll();
			// Only the first Reset starts the firmware server; later resets reuse its URL.
			if (FirmwareUrl == null)
			{
				FirmwareUrl = FirmwareServer.Start();
			}
			Scenes.Register();
		}

		public void Start(string scene)
		{
			Application.LoadLevel(scene);
			Engine.Step();
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Engine.Step();
			}
		}

		public void Wait(float seconds)
		{
			// Rounds up to whole frames: with a frame time of 0.02 s, a wait of 0.05 s gives 2.5
			// and so 3 frames. Zero or negative seconds run no frames.
			Frames(Mathf.CeilToInt(seconds / Engine.FrameTime));
		}

		/// <summary>
		/// Returns false only for quit. Blank lines and lines starting with '#' are skipped without
		/// stepping a frame.
		/// </summary>
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
					return true;
				case "flash":
					Flash(words[1], words[2], words.Skip(3).ToArray());
					break;
				case "gui":
					// The rest of the line is joined back with single spaces, so a label may hold
					// spaces, though a run of spaces becomes one.
					GuiFeed.Press(string.Join(" ", words.Skip(1)));
					break;
				case "swipe":
					InputFeed.Swipe(words[1]);
					break;
				case "type":
					GuiFeed.Type(string.Join(" ", words.Skip(1)));
					break;
				case "tap":
					// Exactly two numbers tap at that point; any other word count taps with no
					// coordinates.
					if (words.Length == 3)
						InputFeed.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
					else
						InputFeed.Tap();
					break;
				case "doubletap":
					InputFeed.DoubleTap();
					break;
				case "band":
					Bands.Add(words[1], int.Parse(words[2]), int.Parse(words[3]));
					break;
				case "drop":
					Bands.Disconnect(words[1]);
					break;
				case "firmware":
					FirmwareServer.LatestVersion = long.Parse(words[1]);
					// The image is corrupt only while the latest firmware command ends with the
					// word corrupt; any other firmware command clears the flag.
					FirmwareServer.CorruptImage = words.Length > 2 && words[2] == "corrupt";
					break;
				case "key":
					InputFeed.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					break;
				default:
					Output.Print("host> unknown command " + words[0]);
					break;
			}
			// Every command except quit and wait ends with one frame, unknown ones included; wait
			// returns before this and takes only its own frames.
			Engine.Step();
			return true;
		}

		// What Flash sends on a touch: each argument converted to the type the handler declares.
		public void Flash(string view, string function, string[] args)
		{
			if (BSFManager.Instance == null)
			{
				Output.Print("host> no Flash movie is playing yet");
				return;
			}
			Type screen = typeof(BSFManager).Assembly.GetType(view);
			// The handler is the first public method of the named type with this name and argument
			// count. If the type or method isn't found, every argument is passed as a string.
			MethodInfo handler = screen == null ? null : screen.GetMethods().FirstOrDefault(m => m.Name == function && m.GetParameters().Length == args.Length);
			object[] values = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type type = handler == null ? typeof(string) : handler.GetParameters()[i].ParameterType;
				// Parameters typed object get the raw string. A failed conversion throws here,
				// outside the try, and leaves Flash.
				values[i] = type == typeof(object) ? args[i] : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
			}
			object[] call = new object[] { view, function }.Concat(values).ToArray();
			// The OnFunctionReceive overload is picked by the total argument count: view,
			// function, then the converted values.
			MethodInfo receive = typeof(BSFManager).GetMethods().First(m => m.Name == "OnFunctionReceive" && m.GetParameters().Length == call.Length);
			try
			{
				receive.Invoke(BSFManager.Instance, call);
			}
			catch (TargetInvocationException e)
			{
				// Only exceptions thrown inside the invoked handler are caught here; the innermost
				// one is printed.
				Exception inner = e.GetBaseException();
				Output.Print("error> " + inner.GetType().Name + ": " + inner.Message);
			}
		}

		public void Quit()
		{
			FirmwareServer.Stop();
		}
	}
}
