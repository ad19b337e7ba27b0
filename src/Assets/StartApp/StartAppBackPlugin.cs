using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	void Start () {
		StartApp.StartAppWrapper.loadAd();
	}

	void Update(){
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// Quits only when onBackPressed returns false.
			if (!StartApp.StartAppWrapper.onBackPressed (gameObject.name)) {
				exit();//call this only if the Exit ad is not displayed
			}
		}
	}

	private void exit(){
		Application.Quit();
	}

}
