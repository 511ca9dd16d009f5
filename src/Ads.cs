/*
 * Keeps a static reference to the first started instance. show either loads the GameOver scene or
 * stops the main audio and activates one randomly chosen ad object.
 */
using UnityEngine;


public class Ads : MonoBehaviour {

    public GameObject[] ads;
    public static Ads single;
	
    void Start()
    {
        if (single == null)
        {
            single = this;
        }
    }

    public static Ads getInstance()
    {
        return single;
    }

    public void show()
    {
        // Integer Range excludes its maximum: with 3 ads, i is -3..2, giving even odds of GameOver
        // versus an ad.
        int i = Random.Range(-ads.Length, ads.Length);
        if (i < 0)
        {
            Application.LoadLevel("GameOver");
        } else
        {
            Camera.main.GetComponentInParent<AudioSource>().Stop();
            ads[i].SetActive(true);
        }
    }

}
