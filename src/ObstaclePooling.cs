using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reusable obstacles, one prefab per ship colour in the order of the ship prefabs (Ice, Pink, Lime).
/// Lane k lies at 60·k degrees round this object's forward axis, radius away from it, as the ships'
/// lanes do.
/// </summary>
public class ObstaclePooling : MonoBehaviour {

	public GameObject[] prefabs;
	public float radius = 8;
	List<GameObject> pool = new List<GameObject> ();

	/// <summary>
	/// count obstacles of colour color in distinct lanes; each other lane gets one of another colour
	/// with probability chance.
	/// </summary>
	public void chooseObstacle (float chance, int color, int count) {
		List<int> lanes = new List<int> { 0, 1, 2, 3, 4, 5 };
		for (int i = 0; i < count; i++) {
			int lane = lanes [Random.Range (0, lanes.Count)];
			lanes.Remove (lane);
			put (color, lane);
		}
		foreach (int lane in lanes) {
			if (Random.value < chance)
				put ((color + Random.Range (1, prefabs.Length)) % prefabs.Length, lane);
		}
	}

	public void chooseObstacle (float chance) {
		for (int lane = 0; lane < 6; lane++) {
			if (Random.value < chance)
				put (Random.Range (0, prefabs.Length), lane);
		}
	}

	protected void put (int kind, int lane) {
		GameObject obstacle = pool.Find (o => !o.activeSelf && o.tag == prefabs [kind].tag);
		if (obstacle == null) {
			obstacle = Instantiate (prefabs [kind], transform.position, transform.rotation) as GameObject;
			pool.Add (obstacle);
		}
		obstacle.transform.position = transform.position + transform.rotation * (Quaternion.AngleAxis (60 * lane, Vector3.forward) * Vector3.down * radius);
		obstacle.transform.rotation = transform.rotation;
		obstacle.GetComponent<Collider> ().enabled = true;
		obstacle.SetActive (true);
	}

	public void erase () {
		foreach (GameObject obstacle in pool) {
			obstacle.SetActive (false);
		}
	}
}
