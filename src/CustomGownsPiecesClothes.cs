/*
 * Makes a draggable piece used both for puzzle fragments and, with PiecesClothes off, for number
 * cards and badges. Each piece swings into place through Move and becomes draggable when that
 * tween ends. It snaps to the child of _parent at _index once the pointer is close enough, then
 * reports to CustomGownsManager. A release anywhere else fades it, puts it back at its start and
 * replays the swing-in. Puzzle pieces find their target under the scene object looked up by name
 * in Awake. Choice pieces use their grandparent, which slides in on enable and out once a choice
 * is made.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
public class CustomGownsPiecesClothes : MonoBehaviour
{
    /// <summary>
    /// Only read for choice pieces: true makes this choice end the game, false moves on to badge
    /// selection.
    /// </summary>
    public bool End;
    public bool PiecesClothes = true;


    [SerializeField]
    private float _time;

    [SerializeField]
    private float _pos;

    [SerializeField]
    private int _index;


    /// <summary>
    /// True while the piece can be dragged; cleared on snapping or on release, and set again when
    /// Move finishes.
    /// </summary>
    private bool _isactive = true;
    private Transform _parent;

    private Vector3 _target;


    private Tweener tweener;


    private Vector3 _self;

    private int _style;
    void Awake()
    {
        if (PiecesClothes)
        {
            _parent = GameObject.Find("拼图").transform;
        }
    }

    bool CheckIsClickUIObj()
    {
       
        // Passes the first touch's finger id while touching, otherwise -1 for the mouse, so drags
        // that start over UI are ignored.
        return EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1);
        
    }

    void Start()
    {
        _self = transform.position;
        Move();
        // For choice pieces _parent comes from OnEnable, which runs before Start; their _self and
        // _target are then overwritten once the panel slide finishes, when positions are final.
        _target = _parent.GetChild(_index).transform.position;
    }

    private void SetOver()
    {
        if (!PiecesClothes)
            _parent.transform.DOMoveY(10, 0.5f);
    }

    private void OnEnable()
    {
        if (!PiecesClothes)
        {
            _parent = transform.parent.parent;
            _parent.transform.DOMoveY(0, 0.5f).onComplete = () => {
                _self = transform.position;
                _target = _parent.GetChild(_index).transform.position;
            };
        }
    }

    private void OnMouseDown()
    {
        Singleton<AudioManager>.Instance.PlayEffect("Level2Button");

    }

    private void OnMouseDrag()
    {
        
        if (_isactive && !CheckIsClickUIObj())
        {
            tweener = transform.DOScale(1, 0.4f);
            Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10);
            Vector3 changeMouse = Camera.main.ScreenToWorldPoint(mouse);
            transform.position = changeMouse;
            // Since && binds tighter than ||, this reads: within 1 unit for any piece, or within 3
            // units for a choice piece.
            if (Vector3.Distance(_target, changeMouse) < 1 || !PiecesClothes && Vector3.Distance(_target, changeMouse) < 3)
            {
                _isactive = false;
                tweener = transform.DOMove(_target, 0.1f);
                // AddJigsaw is only called when the 0.5 s punch ends, not at the moment of
                // snapping.
                transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0f), 0.5f, 10, 1).onComplete = () => {
                    transform.localScale = new Vector3(1, 1, 1);
                    CustomGownsManager.Instance.AddJigsaw();
                };

                if (!PiecesClothes)
                {

                    SetOver();
                    Singleton<AudioManager>.Instance.PlayEffect("放置2");
                    // Reparenting to the great-grandparent keeps the chosen piece on screen when
                    // SetOver slides its panel away.
                    transform.parent = transform.parent.parent.parent;
                  
                    transform.DOScale(1.5f, 0.5f).onComplete = () =>
                    {
                        transform.DOScale(1, 0.5f);
                    };

                    if (End)
                    {
                   
                        CustomGownsManager.Instance.SetEnd();
                    }
                    else
                    {
                        CustomGownsManager.Instance.SelectLabel();
                    }

                }
                else
                {

                    // Puts the placed fragment one sorting step further back.
                    GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder - 1;
                    Singleton<AudioManager>.Instance.PlayEffect("放置4");
                }

            }
        }
        
    }

   
    private void Move()
    {
        Singleton<AudioManager>.Instance.PlayEffect("甩动");
        transform.DOLocalMoveY(_pos, _time).SetEase(Ease.OutBack);
        // Also resets rotation to zero, undoing the 180-degree turn a released puzzle piece gets.
        transform.DORotate(new Vector3(0, 0, 0), _time).onComplete = () => {
            _isactive = true;

        };
    }

    private void OnMouseUp()
    {
        if (_isactive && !CheckIsClickUIObj())
        {
            _isactive = false;
            
            // Still active here means the drag never snapped. The piece fades out and is reset,
            // and stays undraggable until the new Move finishes.
            GetComponent<SpriteRenderer>().material.DOFade(0, 0.5f).onComplete = () =>
            {
                GetComponent<SpriteRenderer>().material.DOFade(1, 0.1f);
                if (PiecesClothes)
                {
                    // Puzzle pieces restart upside down at half size, and Move rotates them back
                    // upright.
                    transform.DORotate(new Vector3(0, 0, 180), 0.1f);
                    tweener = transform.DOScale(0.5f, 0.5f);
                }
                else
                {
                    if (End)
                    {
                        
                    }
                    else
                    {
                        transform.DOScale(0.5f, 0.5f);
                    }

                    _parent.transform.DOMoveY(0, 0.5f);
                }
                // _self is the start position recorded in Start, or for choice pieces after the
                // panel slide.
                transform.position = _self;
                Move();
            };
           
        }
    }

    private void OnMouseUpAsButton()
    {
    }
}
