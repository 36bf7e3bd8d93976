/*
 * Changes scenes through the loading screen: the target name is stored for SceneLoadingCtrl, and
 * the loading scene opens first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr : SingletonNormal<SceneMgr>
{
    public string SceneName;

    public void LoadNextScene(string sceneName)
    {
        SceneName = sceneName;
        SceneManager.LoadScene("SceneLoading");
        // Stops all coroutines on the WaitToDoSomething instance so delays started in the old
        // scene do not fire later.
        SingletonMono<WaitToDoSomething>.Instance.StopAllCoroutines();
        Time.fixedDeltaTime = 0.02f;
    }
}
