// Stand-in for the phone and the services that the Unity engine reaches: the touch screen, tilt and
// keys (set by the host), vibration, saved preferences (in memory), scene loading and quitting, and
// the sign-in and leaderboard service (it signs a local player in). What reaches the phone or a
// service is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Q }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
	}

	public static class PlayerPrefs
	{
		public static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) { return ints.TryGetValue (key, out int v) ? v : defaultValue; }

		public static void SetInt (string key, int value) { ints [key] = value; }
	}

	public static class Application
	{
		/// <summary>The scene is loaded at the end of the frame; the last call wins.</summary>
		public static void LoadLevel (string name) { Engine.next = name; }

		public static void LoadLevel (int index) { Engine.next = Engine.build [index]; }

		public static void Quit () { Engine.quit = true; }
	}

	public static class Handheld
	{
		public static void Vibrate () { Console.WriteLine ("phone: vibrate"); }
	}

	public class LocalUser
	{
		public void Authenticate (Action<bool> callback)
		{
			Console.WriteLine ("sign-in: local player signed in");
			callback (true);
		}
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser ();

		public static void ShowLeaderboardUI () { Console.WriteLine ("leaderboard: shown"); }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Named by the game's scripts; nothing in it is called.</summary>
	public static class SceneManager { }
}
