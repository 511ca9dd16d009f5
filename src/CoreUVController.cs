using UnityEngine;

/// <summary>
/// Animates a ship's core by stepping its texture offset one of frames frames every delay seconds.
/// </summary>
public class CoreUVController : MonoBehaviour {

	public float delay = 0.1f;
	public int frames = 4;
	int frame;
	float time;

	void Update () {
		time += Time.deltaTime;
		if (time < delay)
			return;
		time = 0;
		frame = (frame + 1) % frames;
		GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 ((float)frame / frames, 0));
	}

	public void setDelay (float delay) {
		this.delay = delay;
	}

	public void multiplyScale (float factor) {
		transform.localScale = transform.localScale * factor;
	}
}
