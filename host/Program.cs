/*
 * The start: what Unity does on launch. Builds the first scene, then runs frames and reads the
 * commands of DESIGN.md between them, from the file named on the command line or from standard input.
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
			game.Boot();
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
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
