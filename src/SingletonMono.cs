/*
 * Creates a persistent GameObject holding the component the first time Instance is read. It never
 * searches the scene, so a copy placed in a scene is not reused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    //实例
    private static T _instance;
    //单例
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObject = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.AddComponent<T>();

            }
            return _instance;
        }
    }


}
