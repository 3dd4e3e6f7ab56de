using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The start: loads the scene, then plays one typed command a line, printing the game's state after each.</summary>
public static class Program {

	static readonly string[] buttons = { "Jump", "Fire", "Pause", "Close" };
	static readonly Dictionary<string, string> touches = new Dictionary<string, string> { { "bubble", "Bubble" }, { "coin", "Coin" }, { "item", "Item" }, { "hit", "Obtacle" } };

	public static void Main(string[] args) {
		Scene.Load(args.Length > 1 ? int.Parse(args[0]) : 800, args.Length > 1 ? int.Parse(args[1]) : 480);
		Console.WriteLine(Scene.Status());
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) {
				Console.WriteLine(Run(words));
			}
		}
	}

	// A press or a touch is followed by one frame, so that its effect shows.
	static string Run(string[] words) {
		string name = buttons.FirstOrDefault(b => b.ToLower() == words[0]);
		if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], out float seconds)) {
			Scene.Wait(seconds);
		} else if (name != null) {
			Scene.Press(name);
		} else if (touches.TryGetValue(words[0], out name)) {
			if (Scene.Touch(name) == false) {
				return "nothing tagged " + name + " to touch";
			}
		} else if (words[0] == "sleep" || words[0] == "resume") {
			Engine.Broadcast("OnApplicationPause", words[0] == "sleep");
		} else if (words[0] == "hud") {
			return Scene.Hud() + "\n" + Scene.Status();
		} else {
			return "unknown command: " + string.Join(" ", words);
		}
		if (words[0] != "wait") {
			Engine.Frame(Scene.FrameTime);
		}
		return Scene.Status();
	}
}
