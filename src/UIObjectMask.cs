/*
 * Publishes a static Instance and forwards progress calls to each bar under its child named
 * NormalProgress. Each entry is expected to hold an AimedShotNormalProgress component on its
 * second child. The NormalProgress child and the GraphicRaycaster are both looked up on first
 * access and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIObjectMask : MonoBehaviour
{

    private GameObject _normalProgress;
    public static UIObjectMask Instance;

    public GameObject NormalProgress
    {
        get
        {
            if(_normalProgress==null)
            {
                // Throws if no direct child is named NormalProgress, because Find returns null and
                // .gameObject is then read from it.
                _normalProgress = this.transform.Find("NormalProgress").gameObject;
            }
            return _normalProgress;
        }
    }

    public void ContinueAimedShot()
    {
        // Resuming passes true to every bar's AddMaxProgress.
        AddMaxNormalProgress(true);
    }
    public void AddNormalProgress()
    {
        if(NormalProgress.transform.childCount!=0)
        {
            for (int i = 0; i < NormalProgress.transform.childCount; i++)
            {
                // GetChild(1) requires each entry under NormalProgress to have at least two
                // children.
                NormalProgress.transform.GetChild(i).GetChild(1).GetComponent<AimedShotNormalProgress>().AddProgress();
            }
        }
    }

    public void AddMaxNormalProgress(bool b)
    {
        if(NormalProgress.transform.childCount!=0)
        {
            for (int i = 0; i < NormalProgress.transform.childCount; i++)
            {
                NormalProgress.transform.GetChild(i).GetChild(1).GetComponent<AimedShotNormalProgress>().AddMaxProgress(b);
            }
        }
    }
    private GraphicRaycaster _graphicRaycaster;
    public GraphicRaycaster GraphicRaycaster
    {
        get
        {
            if (_graphicRaycaster == null)
            {
                _graphicRaycaster = GetComponent<GraphicRaycaster>();
            }
            return _graphicRaycaster;
        }
    }

    void Awake()
    {
        Instance = this;
    }
}
