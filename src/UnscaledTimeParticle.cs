using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour {
    ParticleSystem p;
    // Use this for initialization
    private void Start() {
        p = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update () {
        // Advances by unscaled time, so the particles keep moving while timeScale is 0.
        p.Simulate(Time.unscaledDeltaTime, true, false);
    }
}
