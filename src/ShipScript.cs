/*
 * Reacts to a ship's trigger contacts. Tags "Controller" and "Fundo" are ignored. "Player" and
 * power-up objects add a ship, and power-ups also start slow motion and grant a life. Music
 * pickups give feedback and a white score. A contact with a different tag schedules a lethal Hit
 * after 0.1 s, while a matching-tag contact scores, upgrades the ship's visuals by hit count and
 * cancels that pending Hit. The lastHit field links these paths, and Invoke calls order the steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipScript : MonoBehaviour {

	public ShipsControllerScript controllerScript;

    public GameObject deathParticle;
	public GameObject obstacleFeedback;
	public GameObject musicFeedback;
    public GameObject[] hitBalls;
    public GameObject thing;
    public GameObject wing, tail;
	public GameObject score;
	public GameObject core;
	public int index;
    public int hits;
    /// <summary>
    /// Static, so it is shared by all ships. When false, Hit only disables the other collider.
    /// </summary>
    public static bool canDie = true;
    public float rotationSpeed;
	Collider collided;
	/// <summary>
	/// 0 means idle, 1 means a wrong-tag Hit is pending, and -1 means a matching hit landed within
	/// the last 0.3 s.
	/// </summary>
	private int lastHit;
	public int lastScore = 10;
	private bool gotMusic;
	private bool inflating;
	// Use this for initialization
	void OnEnable () {
		hits = 0;
		// A newly enabled ship ignores triggers for one second.
		disableColliderForSeconds(1);
        tail.SetActive(false);
        	}

	void OnTriggerEnter(Collider other){
		string otherTag = other.tag;

		if (otherTag == "Controller" || otherTag == "Fundo") {
			return;
		}

		if (otherTag == "Player") {
			other.gameObject.SetActive(false);
			controllerScript.addShip(false);
		}
		else if (otherTag.Contains("Power_Up")) {
			Manager.manager.callSlowmo();
			Manager.manager.gotLife();
			controllerScript.addShip(false);
			other.gameObject.SetActive(false);
		}
		else if (otherTag.Contains("Music"))
		{
			instantiateParticle(musicFeedback, 1.0f, false);
			Manager.manager.hitMusic(controllerScript.getLane(index), this);
			gotMusic = true;
			Invoke("showScore", 0.2f);
			other.gameObject.SetActive(false);
			StartCoroutine("inflateCore");
		}

		else if(otherTag != gameObject.tag) {

			if (lastHit == 0) { //se nao estava tentando esbarrar
				collided = other;
				lastHit = 1;
				// The delay lets a matching contact cancel the loss. For example, a wrong-tag
				// touch at t and a matching one at t+0.05 trigger CancelInvoke, and the ship
				// survives.
				Invoke("Hit", 0.1f);
			}
		}
		else {

			if (lastHit == 1) { //se estava tentando mas nao conseguiu
				CancelInvoke("Hit");
			}
			// While -1, wrong-tag contacts cannot schedule a Hit until ResetHit runs.
			lastHit = -1;
			Invoke("ResetHit",0.3f);
			int lane = controllerScript.getLane(index);

			Manager.manager.hit(other.gameObject, this,lane);

			hits += 1;

			if (thing != null) {
				// Core delay shrinks 0.08, 0.05, 0.03 and its scale grows ×1.25 per hit. Hit 3
				// sets the second rotor to 10 − rotationSpeed and shows the tail. Hit 4 grants a
				// multiplier. Later hits change nothing here.
				switch (hits) {
				case 1:
					thing.SetActive(true);
					setCore(0.08f, 1.25f);
					break;
				case 2:
					setThingSpeed(rotationSpeed,0);
					setCore(0.05f, 1.25f);
					break;
				case 3:
					setThingSpeed(-rotationSpeed+10,1);
					setCore(0.03f, 1.25f);
					tail.SetActive(true);
					break;
				case 4:
					Manager.manager.gotMultiply(index);
					break;
				}
			}
			gotMusic = false;
			Invoke("showScore", 0.2f);
			StartCoroutine("inflateCore");
		}
	}

	IEnumerator inflateCore() {
		yield return new WaitForSeconds(0.05f);
		// One inflation at a time, so none starts from an inflated scale.
		if (inflating) {
			yield break;
		}
		inflating = true;
		Vector3 startScale = core.transform.localScale;
		Vector3 inflatedScale = startScale*2;
		// Four 0.03 s steps reach 75% of the way to double size. Six steps then lerp back from
		// full double at t = 0…0.75, before the final snap to startScale.
		for (int x = 0; x < 4; ++x) {
			core.transform.localScale = Vector3.Lerp(startScale, inflatedScale, x * 0.25f);
			yield return new WaitForSeconds(0.03f);
		}
		for (int x = 0; x < 6; ++x) {
			core.transform.localScale = Vector3.Lerp(inflatedScale, startScale, x * 0.15f);
			yield return new WaitForSeconds(0.03f);
		}
		core.transform.localScale = startScale;
		inflating = false;
	}

	void showScore() {
		GameObject scoreObject = Instantiate(score.gameObject, transform.position + transform.up*2, controllerScript.gameObject.transform.rotation) as GameObject;
		// Parented to the ship's parent rather than the ship, so the label outlives the ship.
		scoreObject.transform.parent = transform.parent;
		TextMesh tm = scoreObject.GetComponent<TextMesh>();
		tm.text = lastScore.ToString();
		if (gotMusic) {
			tm.color = Color.white;
		}
	}

	void disableColliderForSeconds(float time) {
		GetComponent<Collider>().enabled = false;
		Invoke("EnableCollider",time);
	}

	void EnableCollider() {
		GetComponent<Collider>().enabled = true;
	}

	void setThingSpeed(float speed, int index) {
		GetComponent<ThingRotate>().setSpeed(speed, index);
	}

	void setCore(float delay, float scaleMultiply) {
		CoreUVController core = GetComponentInChildren<CoreUVController>();
		core.setDelay(delay);
		core.multiplyScale(scaleMultiply);
	}

	void destroy() {
		instantiateParticle(obstacleFeedback, 1.0f, true);
		Manager.manager.lostMultiply(index);
		// getActives is read before removeShip, so the count still includes this ship.
		if (controllerScript.getActives() > 1) {
			Manager.manager.callSlowmo();
		}

		controllerScript.removeShip(gameObject.tag);
		Destroy(gameObject);
	}

	public int getIndex() {
		return index;
	}

	void instantiateParticle(GameObject particle, float time, bool isObstacle) {
		GameObject particleInstance = Instantiate(particle, transform.position,	controllerScript.gameObject.transform.rotation) as GameObject;
		// Parented to the controller so the effect outlives the destroyed ship, then destroyed
		// after time seconds.
		particleInstance.transform.parent = controllerScript.gameObject.transform;
		particleInstance.SetActive (true);

		// A ship with three or more hits dies in a denser burst.
		if (isObstacle && hits >= 3) {
			particleInstance.GetComponent<ParticleSystem>().emissionRate = 400;
		}
		Destroy(particleInstance, time);
	}

	void Hit(){
		if (lastHit == 1) {
			// The other collider is disabled even when canDie prevents destruction.
			collided.enabled = false;
			if (canDie) {
				destroy();
			}
		}
		lastHit = 0;
	}

	void ResetHit(){
		lastHit=0;
	}

	IEnumerator dyingOpacity() {
		Color c0 = transform.GetChild(0).GetComponent<Renderer>().material.color;
		Color c1 = transform.GetChild(3).GetComponent<Renderer>().material.color;
		Color c2 = transform.GetChild(4).GetComponent<Renderer>().material.color;
		for (int x = 0; x < 10; ++x) {
			print ("lkhfg");
			c0.a -= 25;
			c1.a -= 25;
			c2.a -= 25;
			transform.GetChild(0).GetComponent<Renderer>().material.color = c0;
			transform.GetChild(3).GetComponent<Renderer>().material.color = c1;
			transform.GetChild(4).GetComponent<Renderer>().material.color = c2;
			yield return new WaitForSeconds(0.2f);
		}
		c0.a = 0;
		c1.a = 0;
		c2.a = 0;
		transform.GetChild(0).GetComponent<Renderer>().material.color = c0;
		transform.GetChild(3).GetComponent<Renderer>().material.color = c1;
		transform.GetChild(4).GetComponent<Renderer>().material.color = c2;
	}
}
