using UnityEngine;

/// <summary>
/// Says when a music pickup is due: each a random time between Obstacles' minTimeForNextMusic and
/// maxTimeForNextMusic after the last one, or after the start.
/// </summary>
public class MusicController : MonoBehaviour {

	public Obstacles obstacles;
	float next;

	void Start () {
		wait ();
	}

	void wait () {
		next = Time.time + Random.Range (obstacles.minTimeForNextMusic, obstacles.maxTimeForNextMusic);
	}

	public bool canPutMusic () {
		if (Time.time < next)
			return false;
		wait ();
		return true;
	}
}
