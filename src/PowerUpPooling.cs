using UnityEngine;

/// <summary>
/// A pool of one pickup (prefabs[0]: a life tagged Power_Up, or music tagged Music), placed in the
/// obstacles' lanes.
/// </summary>
public class PowerUpPooling : ObstaclePooling {

	public MusicController music;

	public void Spawn () {
		put (0, Random.Range (0, 6));
	}
}
