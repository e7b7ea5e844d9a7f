/*
 * Shows a countdown bar by cropping the Image's texture in proportion to the remaining value.
 * While _issetspeed is true, Update drains _curProgress by Speed per second, picks one of two
 * sprites and redraws the crop. At 0.15 or below it parks the value and, if armed, tells
 * AimedShotManager once that the level is over. Other scripts refill, add to, pause or stop it
 * through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimedShotNormalProgress : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static AimedShotNormalProgress Instance;
    public float MaxProgress;
    /// <summary>
    /// Units drained per second: at 3, a full 30 empties in about 10 s.
    /// </summary>
    private float Speed = 3;
    private bool _issetspeed = true;
    [SerializeField] private Image _img;
    [SerializeField] private Sprite[] _sprite;
    private float _curProgress;
    /// <summary>
    /// Armed by the refill methods and cleared on time-up, so OverLevel(false) fires once per
    /// refill.
    /// </summary>
    private bool _iscurProgress = false;
    private Sprite _cropped;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Sprite sprite = Sprite.Create(_img.sprite.texture, new Rect(0, 0, _img.sprite.texture.width, _img.sprite.texture.height), new Vector2(0.5f, 0.5f));
    }

    private void Update()
    {
        if (_issetspeed)
        {
            // At or below 10 the second sprite is shown: 8 picks _sprite[1], 12 picks _sprite[0].
            if (_curProgress<=10)
            {
                _img.sprite = _sprite[1];
            }
            else
            {
                _img.sprite = _sprite[0];
            }
            if (_curProgress > 0.15f)
            {
                _curProgress -= Time.deltaTime * Speed;
                ResetTexture();
            }
            else
            {
                // Parking at 0.1 keeps this branch taken each frame without redrawing the bar.
                _curProgress = 0.1f;
                if (_iscurProgress)
                {
                    _iscurProgress = false;
                    AimedShotManager.Instance.OverLevel(false);
                    Debug.Log("时间到");
                }
            }
        }
    }
    private void ResetTexture()
    {
        Texture2D t2d = _img.sprite.texture;
        // Crop width from the left edge: with width 200, MaxProgress 30 and value 15, x is 100.
        // The clamps below keep x between 1 and the width.
        float x = (t2d.width * _curProgress) / MaxProgress;
        float y = t2d.height;

        x = x <= 0 ? 1 : x;
        x = x >= t2d.width ? t2d.width : x;
        y = y <= 0 ? 1 : y;
        y = y >= t2d.height ? t2d.height : y;

        Sprite sprite = Sprite.Create(t2d, new Rect(0, 0, x, y), new Vector2(0.5f, 0.5f));
        _img.sprite = sprite;
        // The previous frame's crop is no longer shown.
        if (_cropped != null)
        {
            Destroy(_cropped);
        }
        _cropped = sprite;
        // Resizes the Image to the crop so the bar visibly shortens on screen.
        _img.SetNativeSize();
    }

    public void SetProgress()
    {
        _iscurProgress = true;
        _curProgress = MaxProgress;
    }
    public void SetProgress(int maxProgress)
    {
        _iscurProgress = true;
        _curProgress = maxProgress;
    }
    public void AddProgress()
    {
        // Capped at 30 whatever MaxProgress is: 25 becomes 30, not 35.
        _curProgress += 10;
        if (_curProgress>=30)
        {
            _curProgress = 30;
        }
    }

    public void AddMaxProgress(bool b)
    {
        if (b)
        {
            _issetspeed = true;
            _iscurProgress = true;
            _curProgress = 30;
        }
        else
        {
            // false skips Update's whole body, so the bar neither drains nor reports time-up.
            _issetspeed = false;

        }
    }

    public void SetSpeed(bool isb)
    {
        if (isb)
        {
            Speed = 3;
        }
        else
        {
            Speed = 0;
        }
    }
    public void SetSpeedLevel(bool islevelb)
    {
        _issetspeed = islevelb;
    }
}
