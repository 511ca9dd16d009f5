/*
 * Animates two rows of bars from the audio spectrum on a beat timer, spawning a cylinder and an
 * obstacle each beat. Obstacle callbacks recolour a lane's bars in both rows. A matching hit adds
 * its colour channel to the lane, moving it toward the mixed materials. A wrong hit resets the
 * lane to the default material. laneMaterials needs at least eight entries, indexed by the
 * constants below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioVisualizer : MonoBehaviour {

    /// <summary>
    /// Indices into laneMaterials; R, G and B also serve as the color argument of gotObstacle.
    /// </summary>
    private const int R = 0;
    private const int G = 1;
    private const int B = 2;
    private const int RG = 3;
    private const int RB = 4;
    private const int GB = 5;
    private const int RGB = 6;
    private const int def = 7;

    public AudioSource aSource;
    public float[] samples = new float[64];
    private LineRenderer lRenderer;
    public BARController[] bar = new BARController[8];
    public BARController[] bar2 = new BARController[8];
    public int bpm = 120;
    public GameObject cylinder;
    public Obstacles obs;

    public Material[] laneMaterials;

    private void Awake()
    { 
    }
	
	void Start () {
        StartCoroutine("wave");
	}

    IEnumerator wave()
    {
        // One beat lasts 60/bpm seconds, for example 0.5 s at 120 bpm.
        yield return new WaitForSeconds(60f / bpm);
        aSource.GetSpectrumData(samples, 1, FFTWindow.BlackmanHarris);
        // Steps through every fifth bin, so bar k reads bin 5k. With 64 samples and 8 bars, bins 0
        // to 35 are used.
        for(int i = 0; i < samples.Length-4 && i/5 < bar.Length; i+=5)
        {
            // Gain grows with the bin index, and the result is clamped to 0..1. For example, bin
            // 10 at 0.1 gives 0.1 × 150 = 15, and 15/50 = 0.3.
            float time = Mathf.Clamp(samples[i] * (50 + i * i), 0, 50)/50;
            bar[i/5].setAnim(time);
            bar2[i/5].setAnim(time);
        }
        Instantiate(cylinder, transform.position, transform.rotation);
        obs.Spawn();
        // Restarting itself makes the beat loop repeat, one spectrum read and spawn per beat.
        StartCoroutine("wave");
    }

    public void gotObstacle(int color, int lane)  {
        // The first row's material is the source of truth; both rows get the same result below.
        Material previous = bar[lane].GetComponent<Renderer>().material;

        switch (color)
        {
            case R:
                // Red is added only if the lane lacks it. Existing green and blue above 0.9 select
                // the mixed material, so a green-only lane becomes RG.
                if (previous.color.r < 0.1f)
                {
                    if (previous.color.g > 0.9f)
                    {
                        if (previous.color.b > 0.9f)
                            previous = laneMaterials[RGB];
                        else
                            previous = laneMaterials[RG];
                    }
                    else
                    {
                        if (previous.color.b > 0.9f)
                            previous = laneMaterials[RB];
                        else
                            previous = laneMaterials[R];
                    }
                }
                break;
            case G:
                if (previous.color.g < 0.1f)
                {
                    if (previous.color.r > 0.9f)
                    {
                        if (previous.color.b > 0.9f)
                            previous = laneMaterials[RGB];
                        else
                            previous = laneMaterials[RG];
                    }
                    else
                    {
                        if (previous.color.b > 0.9f)
                            previous = laneMaterials[GB];
                        else
                            previous = laneMaterials[G];
                    }
                }
                break;
            case B:
                if (previous.color.b < 0.1f)
                {
                    if (previous.color.r > 0.9f)
                    {
                        if (previous.color.g > 0.9f)
                            previous = laneMaterials[RGB];
                        else
                            previous = laneMaterials[RB];
                    }
                    else
                    {
                        if (previous.color.g > 0.9f)
                            previous = laneMaterials[GB];
                        else
                            previous = laneMaterials[B];
                    }
                }
                break;
            // Other colours leave the material as it was, though it is still written back to both
            // rows.
            default:
                break;
        }

        bar[lane].GetComponent<Renderer>().material = previous;
        bar2[lane].GetComponent<Renderer>().material = previous;

    }

    public void gotWrongObstacle(int color, int lane)
    {
        // Only the lane is used here; both rows return to the default material.
        bar[lane].GetComponent<Renderer>().material = laneMaterials[def];
        bar2[lane].GetComponent<Renderer>().material = laneMaterials[def];
    }

}
