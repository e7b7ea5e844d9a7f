using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;

public class CustomGownsStyle : MonoBehaviour
{
    /// <summary>
    /// 截个图样式
    /// </summary>
    [SerializeField] private int _style;

    private void Start()
    {

    }
    /// <summary>
    /// Whether the first touch, or the mouse when there is no touch, is over UI.
    /// </summary>
    bool CheckIsClickUIObj()
    {
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1);
    }
    private void OnMouseDrag()
    {
        // The style is applied only when the drag is not over UI, which keeps a drag on a button
        // from also changing the style.
        if (!CheckIsClickUIObj())
        {
            Singleton<AudioManager>.Instance.PlayEffect("Level2Button", false);
            CustomGownsManager.Instance.SetJigsaw(_style);
        }
    }
}
