// Helpers for the tests: each test plays the example's scenes in its frame loop, from a fixed seed.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Play {

	public Play () {
		Time.timeScale = 1;
		PlayerPrefs.ints.Clear ();
		Input.acceleration = new Vector3 ();
		SystemInfo.supportsImageEffects = true;
		ShipScript.canDie = true;
	}

	protected static Manager start (string scene = "Main 2", int seed = 1) {
		Program.start (seed, scene);
		return Manager.manager;
	}

	protected static void run (float seconds) {
		Program.run (seconds);
	}

	/// <summary>
	/// Touches a button (or tilts, or holds Q) from the next frame on.
	/// </summary>
	protected static void tap (string name, float x = 0.1f) {
		Program.cue (Program.now, name, x);
	}

	protected static T find<T> () where T : class {
		return Engine.objects.Select (o => o.GetComponent<T> ()).First (c => c != null);
	}

	protected static ShipScript ship (int slot) {
		return Manager.manager.controller.shipPosition [slot].target.GetComponent<ShipScript> ();
	}

	/// <summary>
	/// Puts a copy of prefab where the ship is, so that they meet at the next physics step.
	/// </summary>
	protected static void drop (GameObject prefab, ShipScript on) {
		Object.Instantiate (prefab, on.transform.position, Quaternion.identity);
	}

	protected static Material laneMaterial (int lane) {
		return Manager.manager.visualizer.bar [lane].GetComponent<Renderer> ().material;
	}

	protected static StringWriter output () {
		StringWriter said = new StringWriter ();
		System.Console.SetOut (said);
		return said;
	}
}
