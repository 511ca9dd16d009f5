using UnityEngine;

public class PowerUps : MonoBehaviour {

	public GameObject[] ships;

	void Start () {
		Invoke ("Spawn", Random.Range (5f, 20f));
	}

	void Spawn(){
		// A ship pickup is tagged Player, so the ship that catches it adds a ship.
		Instantiate (randomShip (), transform.position, transform.rotation);
	}

	GameObject randomShip(){
		// Integer Random.Range excludes the upper bound, so every index is valid.
		return ships [Random.Range (0, ships.Length)];
	}
}
