/*
 * Fills a progress bar by cropping its sprite. Each frame while enabled, _curProgress climbs
 * toward _targetProgress at Speed per second, and ResetTexture rebuilds the sprite at a width in
 * proportion to it. Start targets 1, so the bar fills in about 1/Speed seconds. At 0.9 it asks the
 * manager, once, to bring in the finish.
 */
using UnityEngine;

using UnityEngine.UI;

public class DribbleTrainingNormalProgress : MonoBehaviour
{
    public static DribbleTrainingNormalProgress Instance;
    public float MaxProgress;


    [SerializeField]
    private Image _img; 
    private float _targetProgress;
    private float _curProgress;
    public float Speed = 5;
    private bool _endbool = true;

    private bool progressbool = true;

    private Sprite _sprite;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        ResetTexture();
        SetProgress(1);
    }
    public void Setprogressbool(bool b)
    {
        progressbool = b;
    }
    void Update()
    {
        // With Time.timeScale at zero deltaTime is zero, so the bar holds still while paused.
        if (progressbool && Time.deltaTime != 0)
        {
            if (_curProgress < _targetProgress)
            {
                _curProgress += Time.deltaTime * Speed;
                ResetTexture();
                // _endbool makes this fire only once, even though progress keeps rising past 0.9.
                if (_curProgress >= 0.9f && _endbool)
                {
                    _endbool = false;
                    DribbleTrainingManager.Instance.SetBgEnd();
                }
            }
           
        }
    }


    /// <summary>
    /// 更新进度图
    /// </summary>
    private void ResetTexture()
    {
        Texture2D tex = _img.sprite.texture;
        // Width follows progress over MaxProgress; a 400-pixel texture at progress 0.5 with
        // MaxProgress 1 gives (200 + 0.1) / 1 + 0.1 = 200.2, then it is clamped to between 1 and
        // the texture width.
        float wid = (tex.width * _curProgress+0.1f) / MaxProgress+ 0.1f;
        float hei = tex.height;
        wid = wid <= 0 ? 1 : wid;
        wid = wid >= tex.width ? tex.width : wid;
        // Each refresh creates a new Sprite, once per frame while the bar fills, and destroys the
        // one it created before.
        Sprite sp = Sprite.Create(tex, new Rect(0,0, wid, hei), new Vector2(0.5f, 0.5f));
        Destroy(_sprite);
        _sprite = sp;
        _img.sprite = sp;
        _img.SetNativeSize();

    }


    /// <summary>
    /// 设置进度条的总进度
    /// </summary>
    public void SetProgress(float progress)
    {
        _targetProgress = progress;
    }

    /// <summary>
    /// 清除进度条进度
    /// </summary>
    public void ResetProgress()
    {
        _curProgress = 0;
        _targetProgress = 0;
        ResetTexture();
    }
}
