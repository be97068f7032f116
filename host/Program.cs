/*
 * The start: what Unity does on launch. Builds the first scene ("_Dispatch" with --dispatch, as the
 * debug build; any scene by name with --scene, as the editor's play button), then runs frames and reads
 * the commands that GameHost.Execute takes between them, from the file named on the command line or
 * from standard input.
 */
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			GameHost game = new GameHost();
			bool dispatch = args.Length > 0 && args[0] == "--dispatch", named = args.Length > 1 && args[0] == "--scene";
			game.Boot(dispatch ? DebugScenes.Dispatch : named ? args[1] : Scenes.Loader);
			int file = dispatch ? 1 : named ? 2 : 0;
			TextReader input = args.Length > file ? new StreamReader(args[file]) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (!game.Execute(line))
				{
					break;
				}
			}
			game.Quit();
			return 0;
		}
	}
}
