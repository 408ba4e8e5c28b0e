using System;
using System.IO;
using MarsMinerHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MarsMiner.Tests
{
	/// A game started by the host in a save folder of its own; commands as a player types them.
	public abstract class HostRun : IDisposable
	{
		protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "marsminer-test-" + Guid.NewGuid().ToString("N"));
		readonly StringWriter output = new StringWriter();
		Game game;

		protected HostRun()
		{
			Environment.SetEnvironmentVariable("MARSMINER_DATA", SaveFolder);
			Environment.SetEnvironmentVariable("MARSMINER_SEED", "7");
		}

		/// Starts the game (IntroScene) unless it runs, carries out the commands, returns what they printed.
		protected string Run(params string[] commands)
		{
			game = game ?? new Game(output);
			output.GetStringBuilder().Clear();
			foreach (string command in commands) game.Execute(command);
			return output.ToString();
		}

		/// Writes a save file (the test's own setup: a slot, owned items, the like).
		protected void WriteSave(string file, string json)
		{
			Directory.CreateDirectory(SaveFolder);
			File.WriteAllText(Path.Combine(SaveFolder, file), json);
		}

		protected string ReadSave(string file)
		{
			return File.ReadAllText(Path.Combine(SaveFolder, file));
		}

		/// The next Run starts the program again, on the same save folder.
		protected void Restart() { game = null; }

		/// The screen after the commands.
		protected string Screen(params string[] commands)
		{
			Run(commands);
			return Run("screen");
		}

		public void Dispose()
		{
			if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
		}
	}
}
