/*
 * Runs a countdown whose remaining value drives four digit Text slots and a star count.
 * SetProgress starts counting down from a given time, SetPro resumes or pauses and sets the next
 * star threshold, and SetMaxPro refills without running and crops the bar sprite. Each running
 * frame the value drops by Speed times deltaTime. Reaching zero stops the count and calls
 * ModificationsManager.Fail if the fail flag is still set.
 */
using UnityEngine;
using UnityEngine.UI;

//进度条
public class MddificationsNorPro : MonoBehaviour
{

    public static MddificationsNorPro Instance;

    public float MaxProgress;//最大进度
    public float Speed = 5;//速度

    [SerializeField]
    private Image _img;
    private float _targetProgress;//目标进度
    private float _curProgress; //当前进度

    private bool _isFail = true;//是否失败

    [SerializeField]
    private Text[] _timeUI;

    private bool _isStart;//记时是否开始

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

        
    }
    /// <summary>
    /// Percentage threshold: once the remaining share drops below it, a mark is added and the
    /// threshold is lowered by 10.
    /// </summary>
    private float _value;//分三档

    void Update()
    {
        if (_isStart)
        {
            if (_curProgress > 0)
            {
                _curProgress -= Time.deltaTime * Speed;
                _curProgress = _curProgress < 0 ? 0 : _curProgress;//修正
                //计时器
                _timeUI[0].text = ((int)(_curProgress / 0.01) % 10).ToString();
                _timeUI[1].text = ((int)(_curProgress / 0.1) % 10).ToString();
                _timeUI[2].text = ((int)(_curProgress / 1f) % 10).ToString();
                _timeUI[3].text = ((int)(_curProgress / 10f) % 10).ToString();

                //打星
                if (_isFail)
                    return;
                // Example: SetPro(true) at 80% sets the threshold to 70. A mark is added when the
                // remainder falls under 70%, and the next threshold becomes 60.
                if ((_curProgress / MaxProgress) * 100 < _value)
                {
                    _value -= 10;
                    ModificationsManager.Instance.AddMark();
                }
            }
            else
            {
                _isStart = false;
                if (_isFail)
                {
                    ModificationsManager.Instance.Fail();
                }
            }
        }
    }

    //重置材质
    private void ResetTexture()
    {
        Texture2D tempTe = _img.sprite.texture;
        // Crops the sprite from its left edge to the remaining share. The width is clamped between
        // 1 and the texture width so the rect stays inside the texture.
        float width = tempTe.width * _curProgress / MaxProgress;
        float height = tempTe.height;
        width = width <= 0 ? 1 : width;//最小值为1
        width = width >= tempTe.width ? tempTe.width : width;//最大值为tempTe.width;
        Sprite tempSprite = Sprite.Create(tempTe, new Rect(0, 0, width, height), new Vector2(.5f, .5f));
        _img.sprite = tempSprite;
        _img.SetNativeSize();
    }

    //外部控制进度条
    public void SetProgress(float progress)
    {
        Debug.Log("倒数时间为" + progress);
        Speed = 1;
        MaxProgress = progress;
        _isStart = true;
        _isFail = true;
        _curProgress = progress;
        
    }

    //控制计时暂停与否
    public void SetPro(bool b)
    {
        if (b)
        {
            Speed = 2;
        }
        else
        {
            Speed=1;
        }
        Debug.Log(Speed);
        _isStart = b;
        // Resuming clears the fail flag, so stars are counted and reaching zero no longer calls
        // Fail.
        _isFail = !b;
        _value = (_curProgress / MaxProgress) * 100 - 10;
    }

    //直接设置最大值(解决Bug)
    public void SetMaxPro(float max)
    {
        MaxProgress = max;
        _curProgress = max;
        _isStart = false;
        ResetTexture();
    }
}
