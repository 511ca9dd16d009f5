using UnityEngine;

using UnityEngine.SceneManagement;



public class ShowAd : MonoBehaviour {

	public static void showAd(){

		// Shows an AdBuddiz ad only when the binding reports one ready.
		if(AdBuddizBinding.IsReadyToShowAd())

			AdBuddizBinding.ShowAd();

	}

}
