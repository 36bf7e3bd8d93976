/*
 * Loading screen: loads the scene named in SceneMgr in the background, holds its activation, and
 * shows the jumping animation until a frame counter reaches 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DragonBones;

public class SceneLoadingCtrl : MonoBehaviour
{
    [SerializeField]
    private UnityArmatureComponent _bone;

    private AsyncOperation _async;
    private int _curProgress;

    private void Start()
    {
        StartCoroutine(LoadingScene());
        _bone.gameObject.SetActive(true);
    }

    private IEnumerator LoadingScene()
    {
        // Moves this object last among its siblings so it draws over them in the UI.
        transform.SetAsLastSibling();

        string nextScene = SingletonNormal<SceneMgr>.Instance.SceneName;

        if (string.IsNullOrEmpty(nextScene))
        {
            yield break;
        }

        _async = SceneManager.LoadSceneAsync(nextScene);
        // While activation is held, Unity stops the progress at 0.9 until allowSceneActivation
        // becomes true.
        _async.allowSceneActivation = false;

        _bone.animation.Play("Jump", -1);

        yield return _async;
    }

    private void Update()
    {
        int progress = 0;

        if (_async.progress < 0.9f)
        {
            progress = (int)_async.progress * 100;
        }
        else
        {
            // Once loading reaches 0.9, _curProgress climbs by one per frame, so the switch comes
            // at least 100 frames later.
            progress = 100;

            if (_curProgress < progress)
            {
                _curProgress++;
                return;
            }

            _async.allowSceneActivation = true;
            _bone.gameObject.SetActive(false);
        }
    }
}
