/*
 * Holds only empty Unity lifecycle methods and has no state or behaviour.
 */
using UnityEngine;

public class YogurtCupCtrl : MonoBehaviour
{
    // Use this for initialization
    void Awake ()
    {
		
	}

    protected void OnDestroy()
    {

    }

    void Start ()
    {
		
	}

    void Update()
    {

    }
}
