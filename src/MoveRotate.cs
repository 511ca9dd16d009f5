/*
 * Rotates this object about its local z axis between six lanes that are 60 degrees apart. Touch
 * calls or tilt set a held direction. While a direction is held, Update ramps a signed speed and
 * turns freely. Once it is released, checkPath picks a target lane and eases the angle onto it.
 * The instructions object is destroyed once both directions have been used or after about ten
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class MoveRotate : MonoBehaviour {

	public GameObject instructionsToRotate;

	private float angle;
	public float sideSpeed = 20;
	public float sideSpeedAcceleration = 200;
	private float sideInput = 0;

	private int lane;
	private float angleStartMoving;

	bool right;
	bool left;

	bool rotateRight;
	bool rotateLeft;

	bool tilt;

	void Start(){
		sideInput = 0;
		// PlayerPrefs "Touch" 0 means tilt steering, chosen with the Acc button; touch is the default.
		tilt = PlayerPrefs.GetInt ("Touch", 1) == 0;
		StartCoroutine ("instructToRotate");
	}

	IEnumerator instructToRotate(){
		float time = 0;
		// Polls every 0.05 s, so the limit of 10 allows about 200 checks.
		while ((!rotateLeft || !rotateRight) && time < 10) {
			if (right)
				rotateRight = true;
			if (left)
				rotateLeft = true;
			time += .05f;
			yield return new WaitForSeconds(.05f);
		}
		Destroy (instructionsToRotate);
	}

	void Update () {

		if(tilt){
			// Tilting past the dead zone holds that side, as a touch does; inside it releases.
			float x = Input.acceleration.x;
			// Acting only when the side changes stops touchRight from zeroing sideInput on every
			// frame.
			if(x > .2f && !right){
				touchRight ();
			}else if(x < -.2f && !left){
				touchLeft ();
			}else if(Mathf.Abs (x) <= .2f){
				touchEnded ();
			}
		}

		if(right){
			// Input ramps at 4 per second, so it reaches full speed in 0.25 s.
			sideInput=Mathf.Min(sideInput+Time.deltaTime*4,1);
			// The starting angle is stored only on the first held frame, and lane -1 marks free
			// movement.
			if(lane!=-1){
				angleStartMoving = angle;
			}
			lane = -1;
		}else if(left){
			sideInput=Mathf.Max(sideInput-Time.deltaTime*4,-1);
			if(lane!=-1){
				angleStartMoving = angle;
			}
			lane = -1;
		}else{
			checkPath();
		}
			
		angle += sideSpeed * sideInput* Time.deltaTime;
		angle = angle % 360;
		
		Quaternion rot = transform.localRotation;
		rot.eulerAngles = new Vector3(0, 0, angle);
		transform.localRotation = rot;
	}

	void checkPath(){
		if (lane < 0) {
			// A negative input means the left side was held.
			int movementDirection = sideInput < 0 ? 1 : -1;
			sideInput = 0;
			int actualAngleLane = getLane (angle);
			// If the turn has not left its starting lane, the target moves one more lane in the
			// held direction, so a short tap still changes lane.
			if(actualAngleLane == getLane (angleStartMoving)){
				lane = (actualAngleLane-movementDirection+6)%6;
			}else{
				lane = actualAngleLane;
			}

		}
		
		angle = Mathf.LerpAngle (angle, 60 * lane, 3 * Time.deltaTime);
		if(Mathf.Abs(angle-60*lane)<.01f){
			angle = 60*lane;
		}
	}

	public int getLane(float angle){
		// For example, 100 degrees gives 1.67 + 6.5 = 8.17, and mod 6 leaves lane 2, centred on
		// 120 degrees. The 6.5 centres each lane and keeps negative angles positive.
		return Mathf.FloorToInt ((angle / 60f + 6.5f) %6);
	}

	public int getLane(){
		return getLane (angle);
	}

	public float getAngle(){
		return angle;
	}

	public void touchLeft(){
		right = false;
		left = true;
		sideInput = 0;
	}

	public void touchRight(){
		right = true;
		left = false;
		sideInput = 0;
	}

	public void touchEnded(){
		right = false;
		left = false;
	}

	public float getSideInput(){
		return sideInput;
	}
}
