/*
 * Opens another app's store page by passing its package name to the activity's RateUs method. Both
 * GoToApp and Back restore Time.timeScale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_More : MonoBehaviour {

	AndroidJavaObject ajc = null;
	// Use this for initialization
	void Start () {

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GoToApp(string packageName){

		// MoreUIMgr calls this with the Packname of the config entry whose generated button was
		// clicked.
		ajc.Call("RateUs", "", packageName);
		Time.timeScale = 1.0f;
	}
	
	public void Back(){

		Time.timeScale = 1.0f;
	}

}
