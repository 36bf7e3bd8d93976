/*
 * Runs a callback after a delay on the persistent singleton host, so pending callbacks keep
 * running across scene loads; a null callback is skipped.
 */
using System.Collections;
using System;
using UnityEngine;

public class WaitToDoSomething : SingletonMono<WaitToDoSomething>
{
    public void WaitForTimeToDo(float time, Action del)
    {
        StartCoroutine(WaitForTime(time, del));
    }


    IEnumerator WaitForTime(float time, Action del)
    {
        Debug.Log("等待" + time + "秒");
        yield return new WaitForSeconds(time);

        if (del != null)
        {
            del();
        }
    }
}
