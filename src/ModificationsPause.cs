using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ModificationsPause : MonoBehaviour
{
    private Button _pausebtn;
    [SerializeField]
    private Image[] _images;
    [SerializeField]
    private Button _continuebtn;
    [SerializeField]
    private Button _returnbtn;
    [SerializeField]
    private GameObject _modi;
    /// <summary>
    /// Cleared after a failure so that a later pause no longer freezes time.
    /// </summary>
    private bool _timescale=true;
    /// <summary>
    /// Set while the menu is open; Continue and Return clear it, so a slide-in that ends after
    /// them no longer freezes time.
    /// </summary>
    private bool _isPause;
    void Start()
    {
        _pausebtn = transform.Find("暂停按钮").GetComponent<Button>();
        _pausebtn.onClick.AddListener(OnPause);
        _continuebtn.onClick.AddListener(OnContinue);
        _returnbtn.onClick.AddListener(OnReturn);

    }

    private void OnReturn()
    {
        _isPause = false;
        // timeScale must be restored before the tweens run, because DOTween tweens do not advance
        // while time is frozen.
        Time.timeScale = 1;

        _images[1].transform.DOLocalMoveX(-1500, 0.2f).OnComplete(delegate ()
        {
            _images[0].DOFade(0, 0.2f);
            transform.DOLocalMoveY(0, 0.2f).OnComplete(delegate ()
            {
                _images[0].gameObject.SetActive(false);

                SingletonNormal<SceneMgr>.Instance.LoadNextScene("游戏入口");
            });
        });
    }

    private void OnContinue()
    {
        _isPause = false;
        _modi.SetActive(true);
        Time.timeScale = 1;
        _images[0].gameObject.SetActive(false);
        _images[1].transform.DOLocalMoveX(-2000, 0.2f).OnComplete(delegate ()
         {
             transform.DOLocalMoveY(0, 0.2f).OnComplete(delegate ()
             {
                 _images[0].DOFade(0, 0.2f);
             });
         });
    }

    private void OnPause()
    {
        _modi.SetActive(false);
        _isPause = true;

        transform.DOLocalMoveY(370, 0.2f).OnComplete(delegate ()
        {
            _images[0].gameObject.SetActive(true);
            _images[0].DOFade(0.7f, 0.2f);
            _images[1].transform.DOLocalMoveX(0, 0.2f).OnComplete(delegate ()
            {
                // Freezing happens only after the slide-in ends, and only if the menu is still open;
                // freezing earlier would stop these tweens partway through.
                if (!_timescale || !_isPause) 
                {
                    return;
                }
                Time.timeScale = 0;
            });
        });
    }

    public void SetTimeScaleBool(bool b)
    {
        // Also closes the menu, so the retry screen never comes up while the game is paused.
        _timescale = b;
        OnContinue();
    }
}
