/*
 * Acts as a slot that a ship object (target) follows: each frame the target is snapped to the
 * slot, or eased toward it while switched is set. A coroutine drives the slot's Animator with a
 * random state every two to five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipPositionScript : MonoBehaviour {

	public GameObject target;
	public bool switched;

	// Use this for initialization
	void Start () {
		StartCoroutine("animate");
	}

	void Update () {
		if (target != null) {
			if (switched) {
				
				// Each frame covers a fixed fraction of the remaining gap, so the approach slows
				// and needs the 0.05 threshold to end.
				target.transform.position = Vector3.Lerp(target.transform.position, transform.position, Time.deltaTime * 10);
				if (Vector3.Distance(target.transform.position, transform.position) < 0.05f) {
					switched = false;
				}
			}
			else if (!switched) {
				target.transform.position = transform.position;
			}
		}
	}

	IEnumerator animate() {
		Animator anim = GetComponent<Animator>();

		while(true) {
			yield return new WaitForSeconds(Random.Range(2.0f, 5.0f));
			// The integer Random.Range excludes its upper bound, so state is 0, 1 or 2.
			anim.SetInteger("state",Random.Range(0, 3));
		}
	}

	public void rotate(Quaternion q){
		// The slot's own rotation is applied first, then q.
		target.transform.localRotation = q * transform.localRotation;
	}

	public int getShipIndex() {
		if (target == null) {
			// -1 means the slot holds no ship.
			return -1;
		}
		ShipScript ss = target.GetComponent<ShipScript>();
		if (ss == null) {
			return -1;
		}
		return ss.getIndex();
	}

}
