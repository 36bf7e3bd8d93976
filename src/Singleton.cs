/*
 * Lazy singleton for scene components: Instance reuses a T found in the scene or creates a host
 * object named after T. In the editor outside play mode it destroys that instance and returns
 * null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}

			if (instance == null)
			{
				GameObject singletonObj = new GameObject(typeof(T).ToString());
				instance = singletonObj.AddComponent<T>();
			}

		    if (Application.isEditor && !Application.isPlaying)
		    {
		        Destroy(instance);
		        instance = null;
		    }

		    return instance;
		}
	}



	protected void RemoveInstance()
	{
		Destroy(instance);
		instance = null;
	}

	public static bool exists
	{
		get { return instance != null; }
		set { }
	}
}
