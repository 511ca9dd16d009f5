using UnityEngine;

public class PowerUps : MonoBehaviour {

	public GameObject[] ships;

	void Start () {
		Invoke ("Spawn", Random.Range (5f, 20f));
	}

	void Spawn(){
	
	}

	GameObject randomShip(){
		// Integer Random.Range excludes the upper bound, so every index is valid.
		return ships [Random.Range (0, ships.Length)];
	}
}
