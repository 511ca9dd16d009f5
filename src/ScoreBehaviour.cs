/*
 * Animates a floating score label that rises with decaying speed, grows slightly each frame and
 * fades out, and is destroyed after timeToDestroy seconds.
 */
using UnityEngine;


public class ScoreBehaviour : MonoBehaviour {

	private TextMesh text;
	private Vector3 dir;
	private float speed = 15;
	private float timeToDestroy = 1.5f;

	// Use this for initialization
	void Start () {
		text = GetComponent<TextMesh>();
		Destroy(gameObject, timeToDestroy);
		dir = Vector3.up;
	}
	
	// Update is called once per frame
	void Update () {
		// A near-zero time scale freezes the label in place.
		if (Time.timeScale < 0.1f) {
			return;
		}
		Vector3 temp = transform.localPosition;
		temp += dir * Time.deltaTime * speed;
		transform.localPosition = temp;
		// Speed shrinks in proportion to itself: at 15 with a 0.02 s frame the divisor is 1 +
		// 0.02*15/1.5 = 1.2, so speed becomes 12.5.
		speed /= 1.0f + Time.deltaTime * speed / 1.5f;
		transform.localScale += transform.localScale * 0.001f;
		Color temp_color = text.color;
		// Alpha falls by 1/timeToDestroy per second, so a fully opaque label reaches zero as it is
		// destroyed.
		temp_color.a -= 1.0f / timeToDestroy * Time.deltaTime;
		text.color = temp_color;

	}
}
