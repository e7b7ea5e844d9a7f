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
    /// Reads touches 0 and 1, so at least two touches must be active; the drag counts as a UI click
    /// only when both touches are over UI.
    /// </summary>
    bool CheckIsClickUIObj()
    {
        bool isClick = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(1).fingerId);
        return isClick;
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
