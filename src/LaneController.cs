using UnityEngine;

/// <summary>
/// The lane marker: each beat it swells and eases back.
/// </summary>
public class LaneController : MonoBehaviour {

	public float pulse = 1.3f;
	Vector3 scale;

	void Awake () {
		scale = transform.localScale;
	}

	void Update () {
		transform.localScale = Vector3.Lerp (transform.localScale, scale, Time.deltaTime * 5);
	}

	public void beated () {
		transform.localScale = scale * pulse;
	}
}
