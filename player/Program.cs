// The start: builds the scene, runs it, and plays the commands read from standard input.
using System;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		for (int i = 0; i < args.Length; i++) {
			string[] pref = i + 1 < args.Length && args[i] == "--pref" ? args[++i].Split('=') : null;
			int value;
			if (pref == null || pref.Length != 2 || !int.TryParse(pref[1], out value)) {
				Console.Error.WriteLine("usage: Player [--pref name=value]... < commands");
				return 2;
			}
			PlayerPrefs.SetInt(pref[0], value);
		}
		Scene.Load();
		Player player = new Player(Console.Out);
		Engine.Step();
		player.PrintChanges();
		string line;
		while ((line = Console.ReadLine()) != null && player.Execute(line)) {
		}
		return 0;
	}
}
