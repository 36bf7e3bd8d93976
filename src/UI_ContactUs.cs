/*
 * Button handlers call methods on the current Android activity to open an e-mail or a SendQQMsg
 * message to fixed recipients. Every exit sets Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ContactUs : MonoBehaviour {

	AndroidJavaObject ajc = null;

	// Use this for initialization
	void Start () {

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The activity is fetched once in Start, and the handlers reuse it, so they depend on
		// Start having run first.
		ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

	// Update is called once per frame
	void Update () {

	}

	public void SendEmail(){

		ajc.Call("SendEmail", "support@example.com");

		Time.timeScale = 1.0f;
	}

	public void Back(){

		Time.timeScale = 1.0f;
	}


	public void SendQQ(){

		ajc.Call("SendQQMsg", "10000000");

		Time.timeScale = 1.0f;
	}
}
