/*
 * Keeps one object alive across scene loads and forwards application pause, resume and quit to the
 * Umeng Analytics session calls.
 */
using UnityEngine;
using Umeng;


public class UmengAndroidLifeCycleCallBack : MonoBehaviour {

	void Awake ()
	{  
		DontDestroyOnLoad (transform.gameObject);  

	}

	private void OnApplicationPause(bool isPause){

		if (isPause)
		{
			Analytics.onPause();
		}
		else
		{

			Analytics.onResume();

		}


	}

	private void OnApplicationQuit(){

		Umeng.Analytics.onKillProcess();

	}


}
