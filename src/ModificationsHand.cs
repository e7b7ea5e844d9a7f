/*
 * Shows a moving hint sprite that fades in when OnTipsPlay runs and fades out on the first mouse
 * click after that. Start turns on a background mask, calls OnTipsPlay and starts an endless yoyo
 * movement. The mask is turned off again when this object is destroyed. Clicks are checked only
 * while timeScale is not zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ModificationsHand : MonoBehaviour
{

    [SerializeField]
    private GameObject _maskBJ;

    [SerializeField]
     private Ease _ease = Ease.InOutBack;
    [SerializeField]
    private LoopType _loop;

    [SerializeField]
    private float _waittime;
    private GameObject _tips;

    private bool _tipsbool;
    private bool _onclickbool;

    private SpriteRenderer _sprite;

    private float _time;
    private bool _isplay;
	void Start ()
	{
	    _maskBJ.SetActive(true);
        _sprite = GetComponent<SpriteRenderer>();
	    // The short fade-out is followed at once by OnTipsPlay, which fades the sprite back in
	    // over one second.
	    _sprite.material.DOFade(0, 0.1f);
        _isplay = false;
        OnTipsPlay();

        transform.DOLocalMove(transform.localPosition + new Vector3(-0.3f, 0.3f), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

    private void OnDestroy()
    {
        _maskBJ.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
	{
	    if (Time.timeScale!=0 && _isplay)
	    {
           
            OnClick();

        }
	}

    public void OnTipsPlay()
    {
        // OnTipsPlay may run before Start, so the renderer is fetched here if it has not been
        // fetched yet.
        if(_sprite==null)
            _sprite = GetComponent<SpriteRenderer>();
        _time=_waittime;
        _sprite.material.DOFade(1, 1);
        _onclickbool=true;
        _tipsbool=true;
        
        SetTips();
        _isplay = true;
    }

    private void OnClick()//点击的时候消失
    {
        if (_onclickbool)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Clearing _onclickbool makes only the first click count until OnTipsPlay is
                // called again.
                _onclickbool = false;
                _tipsbool = false;
                _sprite.material.DOFade(0, 1);

            }
        }
    }

    private void SetTips()
    {
        if (_tipsbool)
        {
            
        }
        
        
    }
}
