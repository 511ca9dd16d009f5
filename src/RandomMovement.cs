/*
 * Drives a rigidbody forward and makes timed turns read from the shared script. Id 0 starts at
 * once with double time scale and stores its position after each turn. Id 1 waits six seconds,
 * then restores normal time and reports distance. Ids from 1 upward snap to the position the
 * script returns after each turn.
 */
using UnityEngine;

public class RandomMovement : MonoBehaviour {

	public RandomMoves script;
	public ShipsControllerScript controller;

	public float rotateTime;
	public float nextRotation;
	public int ax;
	public Vector3 axis;
	public int id;//1 para ovnis

	public float speed;//max speed
	float actualSpeed;
	public float timeRotating = -1;

	Vector3 nextPos;
	Vector3 lastPos;
	float time;

	// Use this for initialization
	void Start () {
		timeRotating = -1;
		if (id == 0){
			Time.timeScale = 2;
			actualSpeed = speed;
			nextCurve ();
		} else if (id == 1) {
			actualSpeed = 0;
			Invoke("SetSpeed",6);
		}
	}
	
	void FixedUpdate () {
		GetComponent<Rigidbody>().velocity = transform.forward * actualSpeed; 
		if (id == 1)
			Manager.manager.updateDistance(actualSpeed/100*Time.timeScale); //multiply by 1/n frames/second
		if (timeRotating < 0)
			return;
		if (timeRotating < rotateTime) {
			timeRotating += Time.deltaTime;
			transform.Rotate (axis * nextRotation * Time.deltaTime);
		} else {
			timeRotating = -1;
			if(id>=1)
				transform.position = script.getPosition (id);
			else
				script.setPosition(transform.position);
		}
	}

	void nextCurve(){
		Vector3 nextRot = script.nextCurve (id);
		rotateTime = nextRot.x;
		nextRotation = nextRot.y;
		// The vector packs the turn duration, the turn rate in degrees per second, and an axis
		// choice: 0 means right and anything else means up.
		ax = (int) nextRot.z;
		axis = (ax == 0)? Vector3.right : Vector3.up;
		timeRotating = 0;
		if(controller!=null){
			controller.setRot(nextRotation,axis,actualSpeed);
			// The controller's rotation is reset one second before the turn ends.
			Invoke("resetRot",rotateTime-1);
		}
		Invoke ("nextCurve",script.nextWait(id));
	}

	void resetRot(){
		if (controller != null) {
			controller.resetRot ();
		}
	}

	void SetSpeed(){
		Time.timeScale = 1;
		actualSpeed = speed;
		nextCurve ();
	}
}
