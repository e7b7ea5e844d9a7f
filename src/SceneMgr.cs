/*
 * Stores the target scene name, then opens the SceneLoading scene, where SceneLoadingCtrl reads
 * SceneName.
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
    }
}
