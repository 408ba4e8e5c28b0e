// The start: plays Unity's part for Mars Miner 2 (scenes, frames, input, screen). See README.md.
using System;
using System.IO;

namespace MarsMinerHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			var game = new Game(Console.Out);
			string line;
			while ((line = input.ReadLine()) != null)
				if (!game.Execute(line)) break;
			return 0;
		}
	}
}
