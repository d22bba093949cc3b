// The player's moves on the running scene (tap, look, lean, wait, back, shout, status), and what the screens show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using PathologicalGames;
using UnityEngine;

public class Player {
	readonly TextWriter _out;
	readonly Dictionary<string, string> _shown = new Dictionary<string, string>();
	int _errorsShown;
	Vector3 _lookDirection = Vector3.forward;
	float _roll;

	public Player(TextWriter output) {
		_out = output;
	}

	/// <summary>Runs one command line; false when the game should end.</summary>
	public bool Execute(string line) {
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0]) {
		case "tap": Tap(); break;
		case "look":
			float x, y, z;
			if (words.Length == 4 && Number(words[1], out x) && Number(words[2], out y) && Number(words[3], out z)) Look(new Vector3(x, y, z));
			else if (!Look(rest)) _out.WriteLine("nothing called " + rest + " to look at");
			break;
		case "lean": Lean(rest); break;
		case "wait":
			float seconds;
			if (words.Length == 2 && Number(words[1], out seconds)) Wait(seconds);
			else _out.WriteLine("wait <seconds>");
			break;
		case "back": Back(); break;
		case "shout": Shout(); break;
		case "status": _out.Write(Status()); break;
		case "quit": return false;
		default: _out.WriteLine("commands: tap, look <x> <y> <z> | look <name>, lean left|right|none, wait <seconds>, back, shout, status, quit"); break;
		}
		PrintChanges();
		return !Application.quitRequested;
	}

	static bool Number(string s, out float value) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>Pulls the Cardboard trigger for one frame.</summary>
	public void Tap() {
		Cardboard.SDK.PullTrigger();
		Engine.Step();
	}

	/// <summary>Turns the head to look at a point.</summary>
	public void Look(Vector3 point) {
		Vector3 d = point - CardboardCameraBody.eyePos.position;
		if (d.sqrMagnitude > 1e-6f) _lookDirection = d.normalized;
		Pose();
	}

	/// <summary>Turns the head to look at an active object by name (its collider's centre); false when there is none.</summary>
	public bool Look(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) return false;
		Collider c = go.GetComponent<Collider>();
		Look(c != null ? c.bounds.center : go.transform.position);
		return true;
	}

	/// <summary>Tilts the head sideways: left, right or none.</summary>
	public void Lean(string side) {
		_roll = side == "left" ? 30f : (side == "right" ? -30f : 0f);
		Pose();
	}

	void Pose() {
		CardboardHead.pose = Quaternion.LookRotation(_lookDirection) * Quaternion.Euler(0f, 0f, _roll);
		Engine.Step();
	}

	public void Wait(float seconds) {
		Engine.Run(seconds);
	}

	/// <summary>Presses the back button for one frame.</summary>
	public void Back() {
		Input.SetKeyUp(KeyCode.Escape);
		Engine.Step();
	}

	/// <summary>A loud sound into the microphone for a moment (a fifth of a second).</summary>
	public void Shout() {
		Microphone.Shout(0.2f);
		Engine.Run(0.2f);
	}

	/// <summary>Mode, phase, level, money, shield, energy, weapon, ammo, then the enemies and buildings with their positions.</summary>
	public string Status() {
		var s = new StringBuilder();
		s.AppendFormat("mode {0}, phase {1}, level {2}\n", GameManager.mode, GameManager.phase, EnemyManager.level + 1);
		s.AppendFormat("money {0}, shield {1}, energy {2:0}/{3:0}\n", PlayerManager.money, PlayerManager.curHP, BaseManager.NRG, BaseManager.TotalNRG);
		s.AppendFormat("weapon {0}, ammo {1}\n", PlayerManager.curWeapon, PlayerManager.GetAmmoCount());
		s.Append("enemies:");
		foreach (Transform t in PoolManager.Pools["Enemies"].transform) {
			if (t.gameObject.activeSelf) s.AppendFormat(" {0} at {1};", t.name, t.position);
		}
		s.Append("\nbuildings:");
		foreach (PlayerStructure ps in UnityEngine.Object.FindObjectsOfType<PlayerStructure>()) {
			s.AppendFormat(" {0} ({1}) at {2};", ps.name, ps.isAlive ? "standing" : "destroyed", ps.transform.position);
		}
		s.Append("\nlots:");
		foreach (EmptyStructure e in UnityEngine.Object.FindObjectsOfType<EmptyStructure>()) {
			s.AppendFormat(" {0} ({1}) at {2};", e.name, e.occupyingStructure == null ? "free" : e.occupyingStructure.name, e.transform.position);
		}
		s.Append("\n");
		return s.ToString();
	}

	/// <summary>Prints the screen texts that changed since the last print, and the scripts' new exceptions.</summary>
	public void PrintChanges() {
		var now = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> t in Engine.ScreenTexts()) {
			string text = t.Value.Replace("\n", " / ");
			string key = t.Key;
			for (int i = 2; now.ContainsKey(key); i++) key = t.Key + "#" + i;
			now[key] = text;
			string before;
			if (text.Length > 0 && (!_shown.TryGetValue(key, out before) || before != text)) _out.WriteLine(t.Key + ": " + text);
		}
		_shown.Clear();
		foreach (var pair in now) _shown[pair.Key] = pair.Value;
		for (; _errorsShown < Engine.errors.Count; _errorsShown++) {
			Exception e = Engine.errors[_errorsShown];
			_out.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e));
		}
	}

	static string FirstFrame(Exception e) {
		string trace = e.StackTrace ?? "";
		int end = trace.IndexOf('\n');
		return (end < 0 ? trace : trace.Substring(0, end)).Trim();
	}
}
