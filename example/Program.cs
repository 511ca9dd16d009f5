// The start: runs the scenes of Scenes.cs in the engine stand-in's frame loop at 50 frames a second
// and plays the touches, tilts and keys it is given.
//   dotnet run --project example -- [--seed N] [--seconds N] T:NAME[:X] ...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	public const float Step = 0.02f;
	/// <summary>
	/// Seconds since the run began, not scaled by Time.timeScale.
	/// </summary>
	public static float now;
	static List<(float at, string name, float x)> cues = new List<(float, string, float)> ();
	static List<(int finger, Vector2 at, float until, bool began)> fingers = new List<(int, Vector2, float, bool)> ();
	static int nextFinger;
	static float qUntil;

	public static void Main (string[] args) {
		int seed = Environment.TickCount;
		float seconds = 60;
		List<string[]> given = new List<string[]> ();
		for (int i = 0; i < args.Length; i++) {
			if (args [i] == "--seed")
				seed = int.Parse (args [++i]);
			else if (args [i] == "--seconds")
				seconds = float.Parse (args [++i], CultureInfo.InvariantCulture);
			else
				given.Add (args [i].Split (':'));
		}
		Console.WriteLine ("seed " + seed);
		start (seed, "Menu");
		foreach (string[] c in given)
			cue (float.Parse (c [0], CultureInfo.InvariantCulture), c [1], c.Length > 2 ? float.Parse (c [2], CultureInfo.InvariantCulture) : 0.1f);
		run (seconds, true);
	}

	public static void start (int seed, string scene) {
		UnityEngine.Random.InitState (seed);
		Scenes.register ();
		now = qUntil = 0;
		cues.Clear ();
		fingers.Clear ();
		Engine.quit = false;
		Engine.load (scene);
		Console.WriteLine ("scene " + scene);
	}

	/// <summary>
	/// At time at: a button tag touched for x seconds, "tilt" to x, or "Q" held for x seconds.
	/// </summary>
	public static void cue (float at, string name, float x) {
		cues.Add ((at, name, x));
	}

	/// <summary>
	/// Runs frames for seconds or until the run ends: at Quit, or at a scene that is not in the build.
	/// </summary>
	public static void run (float seconds, bool status = false) {
		for (float end = now + seconds - Step / 2; now < end;) {
			play ();
			string scene = Engine.scene;
			Engine.Frame (Step);
			now += Step;
			if (Engine.scene != scene)
				Console.WriteLine ("scene " + Engine.scene);
			if (Engine.quit || !Engine.scenes.ContainsKey (Engine.scene)) {
				Console.WriteLine (Engine.quit ? "quit" : Engine.scene + " is not in the build: the run ends");
				return;
			}
			if (status && (int)(now + Step / 2) != (int)(now - Step / 2))
				Console.WriteLine (line ());
		}
	}

	static void play () {
		foreach (var c in cues.Where (c => c.at <= now + Step / 2).ToList ()) {
			cues.Remove (c);
			GameObject button = Engine.objects.Find (o => o.tag == c.name && o.activeInHierarchy && o.GetComponent<Collider> () != null);
			if (c.name == "tilt")
				Input.acceleration = new Vector3 (c.x, 0, 0);
			else if (c.name == "Q")
				qUntil = now + c.x;
			else if (button == null)
				Console.WriteLine ("no button " + c.name + " here");
			else {
				Vector3 at = button.transform.position - Scenes.UI;
				fingers.Add ((nextFinger++, new Vector2 (at.x, at.y), now + c.x, false));
			}
		}
		if (now < qUntil)
			Input.keys.Add (KeyCode.Q);
		else
			Input.keys.Remove (KeyCode.Q);
		Input.touches = fingers.Select (f => new Touch { fingerId = f.finger, position = f.at, phase = !f.began ? TouchPhase.Began : now >= f.until - Step / 2 ? TouchPhase.Ended : TouchPhase.Stationary }).ToArray ();
		fingers = fingers.Where (f => now < f.until - Step / 2).Select (f => (f.finger, f.at, f.until, true)).ToList ();
	}

	static string line () {
		string text = now.ToString ("0", CultureInfo.InvariantCulture) + "s " + Engine.scene;
		Manager m = Manager.manager;
		if (m == null)
			return text;
		text += " score " + m.getScore () + " ships [" + string.Join (" ", m.controller.shipPosition.Select (s => s.target != null ? s.target.tag : "-")) + "] lane " + m.controller.moveRotate.getLane ();
		if (m.obstacles != null)
			text += " difficulty " + m.obstacles.getDifficulty () + " bpm " + m.obstacles.bpm;
		return text + " timeScale " + Time.timeScale.ToString (CultureInfo.InvariantCulture);
	}
}
