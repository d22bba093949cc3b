// Starts the player's scene for a test and reads what the screens show.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	/// <summary>Loads the scene afresh with these PlayerPrefs (name, value pairs) and runs its first frame.</summary>
	public static Player Start(params object[] prefs) {
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		Scene.Load();
		Engine.Step();
		return new Player(TextWriter.Null);
	}

	/// <summary>From the title through the ride and the help dialog into the battle.</summary>
	public static Player ToBattle(params object[] prefs) {
		Player p = Start(prefs);
		Enter(p);
		return p;
	}

	/// <summary>Into the battle of that level (0-based).</summary>
	public static Player ToLevel(int level) {
		Player p = Start();
		EnemyManager.SetLevel(level);
		Enter(p);
		return p;
	}

	/// <summary>Taps the title, rides up, taps the help away and waits the 3 s before the game starts.</summary>
	public static void Enter(Player p) {
		p.Tap();
		p.Wait(20.5f);
		p.Tap();
		p.Wait(3.5f);
	}

	/// <summary>Runs frames until the condition holds (true) or the time is up (false).</summary>
	public static bool Until(Func<bool> condition, float maxSeconds) {
		for (int i = 0; i < maxSeconds * 60f; i++) {
			if (condition()) return true;
			Engine.Step();
		}
		return condition();
	}

	/// <summary>The text an object of that name shows on screen, or null.</summary>
	public static string Screen(string name) {
		foreach (var t in Engine.ScreenTexts()) {
			if (t.Key == name) return t.Value;
		}
		return null;
	}
}
