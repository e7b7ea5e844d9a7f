/*
 * Loads the scene named in SceneMgr asynchronously while a DragonBones Jump animation plays, and
 * holds activation back until the load is ready. Update then counts _curProgress up by one per
 * frame to 100 before it allows activation and hides the animation.
 */
using DragonBones;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadingCtrl : MonoBehaviour
{
    [SerializeField]
    private UnityArmatureComponent _bone;

    private AsyncOperation _async = null;
    private int _curProgress = 0;

    private void Start()
    {
        StartCoroutine(LoadingScene());
        _bone.gameObject.SetActive(true);
    }
    private IEnumerator LoadingScene()
    {      
        // Moving this object to the last sibling draws it above its siblings.
        transform.SetAsLastSibling();
        string nextScene = SceneMgr.Instance.SceneName;
        if (string.IsNullOrEmpty(nextScene))
        {
            yield break;
        }        
        _async = SceneManager.LoadSceneAsync(nextScene);
        // While activation is held back, Unity stops reporting progress at 0.9, which is why
        // Update treats 0.9 as loaded.
        _async.allowSceneActivation = false;
        _bone.animation.Play("Jump");
        yield return _async;
    }

    private void Update()
    {
        // With no next scene the coroutine never starts a load, so there is nothing to follow.
        if (_async == null)
        {
            return;
        }
        int displayProgress = 0;
        if(_async.progress < 0.9f)
        {
            displayProgress = (int)_async.progress * 100;
        }
        else
        {
            displayProgress = 100;
            // About 100 frames pass here after loading, roughly 1.7 s at 60 fps, before the scene
            // switches.
            if (_curProgress < displayProgress)
            {
                _curProgress++;
            }
            else
            {
                _async.allowSceneActivation = true;
                _bone.gameObject.SetActive(false);
            }
        }        
    }
}
