using UnityEngine;

/// <summary>
/// Loads level after seconds, or at once through canLoadLevel.
/// </summary>
public class LoadLevelInSeconds : MonoBehaviour {

	public string level;
	public float seconds = 2;

	void Start () {
		Invoke ("canLoadLevel", seconds);
	}

	public void canLoadLevel () {
		Application.LoadLevel (level);
	}
}
