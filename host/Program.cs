// The start: plays the engine's part for the game's scripts, headless. Reads commands from standard
// input, one a line, and prints what a player would see (see README.md).
using System;
using System.Globalization;

static class Program {
	static int Main(string[] args) {
		string scene = "Splash";
		string prefs = "PlayerPrefs.txt";
		int shaderLevel = 30;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (args[i] == "--shader-level" && i + 1 < args.Length)
				shaderLevel = int.Parse(args[++i], CultureInfo.InvariantCulture);
			else
				scene = args[i];
		}
		Host host = new Host(Console.Out, prefs, shaderLevel);
		host.Start(scene);
		string line;
		while (!host.Ended && (line = Console.ReadLine()) != null)
			host.Run(line);
		host.Run("quit");
		return 0;
	}
}
