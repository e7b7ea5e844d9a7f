/*
 * Gives a MonoBehaviour type one lazily found or created instance: Instance searches loaded
 * objects first, then creates a GameObject named after the type. Outside play mode in the editor,
 * the instance is destroyed and null is returned. Subclasses still compare themselves against
 * Instance in Awake to remove duplicates.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>  
    /// 单例  
    /// </summary>  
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
                GameObject go = new GameObject(typeof(T).ToString());
                instance = go.AddComponent<T>();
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
        get
        {
            return instance != null;
        }
        set
        {

        }
    }
}
