/*
 * Rating prompt handlers. LikeUs asks the current Android activity to run RateMe, and both choices
 * set Time.timeScale back to 1 so the game resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LikeUs : MonoBehaviour {

	AndroidJavaObject ajc = null;
	// Use this for initialization
	void Start () {

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");

	}

	public void LikeUs(){

		ajc.Call("RateMe", "");

		Time.timeScale = 1.0f;
	}

	public void DontLikeUs(){

		Time.timeScale = 1.0f;
	}

    private void Update()
    {
        
    }
}
