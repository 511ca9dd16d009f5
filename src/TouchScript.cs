/*
 * Routes screen touches to game actions by raycasting each touch from the interface camera and
 * acting on the tag of the collider it hits. A touch that begins goes to checkTag, which handles
 * menu buttons while time is nearly stopped and gameplay buttons otherwise. Moved or stationary
 * touches on "Left" or "Right" steer through move and claim moveTouchId, and an ended touch
 * releases whichever id it holds. Claimed buttons fade their tint alpha in and out through
 * coroutines, and the stopFadeIn flags let a release cut a running fade-in short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchScript : MonoBehaviour
{
	public Camera interfaceCam;
	public MoveRotate move;
	public ShipsControllerScript controller;
	public LoadLevelInSeconds loadLevel;
	public Renderer touch_left, touch_middle, touch_right;
	private Renderer side_touch;
	/// <summary>
	/// A value of -1 means no finger holds that role; otherwise it holds a Touch.fingerId.
	/// </summary>
	private int moveTouchId = -1, switchTouchId = -1;
	/// <summary>
	/// Index 0 is the side (left/right) button and index 1 the middle button.
	/// </summary>
	private bool[] stopFadeIn = new bool[2];
	private bool[] stopFadeOut = new bool[2];
	// Use this for initialization
	void Start ()
	{
		// Signs the player in once, for the leaderboard.
		if (PlayerPrefs.GetInt ("authenticate") != 1) {
			// The callback stores 1 on success and 0 otherwise, so a failed sign-in is tried again
			// on the next Start.
			Social.localUser.Authenticate (success => PlayerPrefs.SetInt ("authenticate", success ? 1 : 0));
		}
		// All three renderers start fully transparent; the null check covers only touch_left.
		if (touch_left != null) {
			Color color = touch_left.material.GetColor ("_TintColor");
			color.a = 0;
			touch_left.material.SetColor ("_TintColor", color);
			color = touch_middle.material.GetColor ("_TintColor");
			color.a = 0;
			touch_middle.material.SetColor ("_TintColor", color);
			color = touch_right.material.GetColor ("_TintColor");
			color.a = 0;
			touch_right.material.SetColor ("_TintColor", color);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		foreach (Touch finger in Input.touches) {
			if (finger.phase == TouchPhase.Ended || finger.phase == TouchPhase.Canceled) {
				// A finger that ends releases only the role it holds; clearing side_touch lets the
				// next press pick left or right afresh.
				if (finger.fingerId == moveTouchId) {
					move.touchEnded ();
					moveTouchId = -1;
					StartCoroutine (fadeOut (side_touch, 0));
					stopFadeIn [0] = true;
					side_touch = null;
				} else if (finger.fingerId == switchTouchId) {
					StartCoroutine (fadeOut (touch_middle, 1));
					switchTouchId = -1;
					stopFadeIn [1] = true;
				}
			} else if (finger.phase == TouchPhase.Began) {
				RaycastHit hit;
				Ray touchedRay = interfaceCam.ScreenPointToRay (finger.position);
				if (Physics.Raycast (touchedRay, out hit, 100)) {
					string tag = hit.collider.gameObject.tag;
					checkTag (tag, finger.fingerId);
				}
			} else {
				// Returning here ends the whole Update, so the remaining touches in this frame are
				// skipped too while time is below 0.1.
				if(Time.timeScale < 0.1f){
					return;
				}
				RaycastHit hit;
				Ray touchedRay = interfaceCam.ScreenPointToRay (finger.position);
				if (Physics.Raycast (touchedRay, out hit, 100)) {
					if (hit.collider.gameObject.tag == "Left" ) {
						// Steering is picked up by a moved or stationary touch, not on Began, and
						// only when no finger already steers, so sliding onto the other side keeps
						// the first choice.
						if (moveTouchId == -1) {
							move.touchLeft ();
							moveTouchId = finger.fingerId;
							if (side_touch == null) {
								side_touch = touch_left;
								stopFadeIn [0] = false;
								StartCoroutine (fadeIn (side_touch, 0));
							}
								
						}
					} else if (hit.collider.gameObject.tag == "Right" ) {
						if (moveTouchId == -1) {
							move.touchRight ();
							moveTouchId = finger.fingerId;
							if (side_touch == null) {
								side_touch = touch_right;
								stopFadeIn [0] = false;
								StartCoroutine (fadeIn (side_touch, 0));
							}
						}
					}
				}
			}
		}
	}

	void checkTag (string tag, int fingerId=-1)
	{
		// Below 0.25 time scale only menu tags act; at normal speed gameplay tags act, and "Pause"
		// and "Leaderboards" work in both branches.
		if (Time.timeScale < 0.25f) {
			if (tag == "Pause") {
				Manager.manager.pause ();
			} else if (tag == "Leaderboards") {
				if (PlayerPrefs.GetInt ("authenticate") == 1) {
					Social.ShowLeaderboardUI ();
				}
				vibrate ();
			} else if (tag == "Options") {
				vibrate ();
			} else if (tag == "Restart") {
				Time.timeScale = 1;
				Application.LoadLevel ("Main 2");
			} else if(tag == "sair") {
				Application.Quit ();
			}
		} else {
			// The finger is recorded so that its release fades the middle button out; the
			// "SwapRight" branch sets no id.
			if (tag == "SwapLeft") {
				stopFadeIn [1] = false;
				StartCoroutine (fadeIn (touch_middle, 1));
				switchTouchId = fingerId;
				controller.swapRight ();
					
			} else if (tag == "SwapRight") {
				controller.swapLeft ();
			} else if (tag == "Touch") {
				setTouch (1);
			} else if (tag == "Acc") {
				setTouch (0);
			} else if (tag == "Play") {
				vibrate ();  
				setTouch (1);
				Application.LoadLevel ("Loading");
			} else if (tag == "Pause") {
				Manager.manager.pause ();
			} else if (tag == "Leaderboards") {
				if (PlayerPrefs.GetInt ("authenticate") == 1) {
					Social.ShowLeaderboardUI ();
				}
				vibrate ();
			} else if (tag == "Finish") {
				ShipScript.canDie = !ShipScript.canDie;
			} else if (tag == "Ad") {
				Application.LoadLevel ("GameOver");
			} else if (tag == "LoadLevelNow") {
				loadLevel.canLoadLevel ();
			}
		}
	}

	IEnumerator fadeOut (Renderer touch, int index)
	{
		Color c = touch.material.GetColor ("_TintColor");
		for (int x = 0; x < 10; x++) {
			if (stopFadeOut [index]) {
				break;
			}
			if (c.a < 0.1f) {
				break;
			}
			// Each step subtracts half the previous amount, so from alpha 1 it goes 0.5, 0.25,
			// 0.125, 0.0625, after which the below-0.1 check breaks and alpha is set to 0.
			c.a -= 1 / Mathf.Pow (2, x + 1);
			touch.material.SetColor ("_TintColor", c);
			yield return new WaitForSeconds (0.05f);
		}

		if (!stopFadeOut [index]) {
			c.a = 0;
			touch.material.SetColor ("_TintColor", c);
		}

		yield return new WaitForSeconds (1);

	}

	IEnumerator fadeIn (Renderer touch, int index)
	{
		Color c = touch.material.GetColor ("_TintColor");
		for (int x = 0; x < 4; x++) {
			if (stopFadeIn [index]) {
				break;
			}
			if (c.a > 0.9f) {
				break;
			}			
			// From 0 it rises to 0.25, 0.5, 0.75 and 1 over four 0.05 s steps; unless stopped,
			// alpha is then set to exactly 1.
			c.a += 0.25f;
			touch.material.SetColor ("_TintColor", c);
			yield return new WaitForSeconds (0.05f);
		}

		if (!stopFadeIn [index]) {
			c.a = 1;
			touch.material.SetColor ("_TintColor", c);
		}

		yield return new WaitForSeconds (1);
	}

	void setTouch (int touch)
	{
		vibrate ();
		PlayerPrefs.SetInt ("Touch", touch);
		// Saves the chosen control mode under "Touch" (1 from "Touch" or "Play", 0 from "Acc") and
		// then loads the scene at build index 2.
		Application.LoadLevel (2);
	}

	void vibrate ()
	{
		Handheld.Vibrate ();
	}
}
