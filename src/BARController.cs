/*
 * Drives one bar's ArmatureAction animation. On start it plays in reverse from 0.5 s, and setAnim
 * jumps the clip to the given time and plays it.
 */
using UnityEngine;

public class BARController : MonoBehaviour {

    public float speed;
    public float randomSpeed;


	// Use this for initialization
	void Start () {
        GetComponent<Animation>()["ArmatureAction"].time = 0.5f;
        GetComponent<Animation>()["ArmatureAction"].speed = -0.5f;
        GetComponent<Animation>().Play("ArmatureAction");
    }

    public void setAnim(float time)
    {
        GetComponent<Animation>()["ArmatureAction"].time = time;
        GetComponent<Animation>().Play("ArmatureAction");
    }

    void teste()
    {
        GetComponent<Animation>()["ArmatureAction"].normalizedTime = 0f;
        randomSpeed = Random.Range(3f, 4.5f);
        GetComponent<Animation>()["ArmatureAction"].speed = randomSpeed;
        GetComponent<Animation>().Play("ArmatureAction");
        // teste and teste1 alternate through Invoke, forward from the start, then backward from
        // the end. Each waits 1/|speed| seconds before switching, for example 0.25 s at speed 4.
        Invoke("teste1", 1/randomSpeed);
    }

    void teste1()
    {
        GetComponent<Animation>()["ArmatureAction"].normalizedTime = 1f;
        randomSpeed = Random.Range(-4.5f, -3f);
        GetComponent<Animation>()["ArmatureAction"].speed = randomSpeed;
        GetComponent<Animation>().Play("ArmatureAction");
        Invoke("teste", Mathf.Abs(1/randomSpeed));
    }
}
