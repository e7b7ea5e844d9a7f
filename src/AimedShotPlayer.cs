/*
 * Drives the kicker while SetMouse has enabled input and time isn't paused. A press that isn't
 * over UI spawns a sights object at the pointer's x. A release not over UIObjectMask's graphics
 * plays the kick. PlayDB adds a completion listener that OnIdle removes, so each kick returns to
 * Idle once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class AimedShotPlayer : MonoBehaviour
{
    [SerializeField] private GameObject _sights;
    private GameObject _curSights;
    private float _sightsspeed = 6;
    private DragonBones.UnityArmatureComponent _player;
    private bool _isMove;
    // Start is called before the first frame update
    void Start()
    {
        _player = transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
    }
    private bool CheckIsClickUIObj()
    {
        // Uses the first touch's finger id, or -1 for the mouse.
        return EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1); //当前鼠标是否停留在UI上
    }
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0)
        {
            if (_isMove)
            {
                Vector2 tarPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (Input.GetMouseButtonDown(0))
                {
                    if (!CheckIsClickUIObj())
                    {
                        _curSights = Instantiate(_sights);
                        // The reticle always starts low at y = -4; AimedShotSights then moves it
                        // upward while the button is held.
                        tarPos.y = -4;
                        _curSights.transform.position = tarPos;
                    }

                }
                if (Input.GetMouseButtonUp(0))
                {
                    // Release is checked against UIObjectMask's raycaster rather than the
                    // EventSystem test used on press.
                    if (!CheckGuiRaycastObjects())
                    {
                        PlayDB();
                    }
                }
            }
        }
    }
    public void SetMouse(bool isb)
    {
        _isMove = isb;
    }
    public void PlayDB()
    {
        // Plays Kick once; the listener added next returns the armature to the looping Idle.
        _player.animation.Play("Kick", 1);
        _player.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnIdle);
    }
    void OnIdle(string type, DragonBones.EventObject eventObject)
    {
        _player.animation.Play("Idle", 0);
        _player.RemoveDBEventListener(DragonBones.EventObject.COMPLETE, OnIdle);
    }
    /// <summary>
    /// True when any graphic of UIObjectMask's raycaster lies under the pointer.
    /// </summary>
    private bool CheckGuiRaycastObjects()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        UIObjectMask.Instance.GraphicRaycaster.Raycast(eventData, list);
        return list.Count > 0;
    }
}
