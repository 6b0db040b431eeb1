// Drives the host as a player would, through its own command interpreter, and keeps what it printed.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play {
	readonly StringWriter output = new StringWriter();
	public readonly Host Host;

	// prefs null keeps the player prefs in memory; before runs just before the scene starts, to set
	// up what an earlier scene would have left.
	public Play(string scene, string prefs = null, int shaderLevel = 30, System.Action before = null) {
		// The game's own statics outlive a host; a new run of the program starts with them fresh.
		Globals.Instance.levelName = string.Empty;
		Globals.Instance.levelIndex = 0;
		Globals.Instance.shouldLoadBriefing = false;
		HelpGUI.helpGuiStatus = HelpGUI.HelpGUIStatus.HOW_TO;
		Host = new Host(output, prefs, shaderLevel);
		if (before != null)
			before();
		Host.Start(scene);
	}

	public string Output {
		get { return output.ToString(); }
	}

	// Runs the commands and returns the lines they printed.
	public List<string> Run(params string[] commands) {
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Host.Run(command);
		return output.ToString().Substring(from).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
	}

	public List<string> Look() {
		return Run("look");
	}

	// The text an object shows on screen, or null when it is not shown.
	public string Text(string name) {
		string prefix = "text " + name + " = ";
		string line = Look().FirstOrDefault(l => l.StartsWith(prefix));
		return line == null ? null : line.Substring(prefix.Length);
	}

	public bool Shows(string line) {
		return Look().Contains(line);
	}

	// The active object of that name in the scene, or null.
	public static GameObject Find(string name) {
		return Engine.LiveObjects().FirstOrDefault(go => go.name == name);
	}

	// No run may print an error line.
	public void NoError() {
		Assert.DoesNotContain(Output.Split('\n'), l => l.StartsWith("error"));
	}
}
