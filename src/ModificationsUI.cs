/*
 * Drives the round's screens around ModificationsManager. Start wires the buttons and triggers the
 * first Tips call. The preview card from Tips fades out when tapped and calls Reciprocal, which
 * leads to the countdown and a new grid. A win shows the next panel, whose button slides it away
 * and calls Tips again; a failure shows the retry panel, whose button reloads a scene. Chance
 * tracks three tries with the markers under _chance and plays the player's reaction animation.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ModificationsUI : MonoBehaviour
{
    public bool IsMiniGame;
    [SerializeField]
    private Text _timeUI;
    private bool _isStart;
    [SerializeField]
    private Button _againBtn;
    [SerializeField]
    private Button[] _exitBtns;
    [SerializeField]
    private GameObject _againUI;
    [SerializeField]
    private Button _nextBtn;
    [SerializeField]
    private RectTransform _nextDB;
    private RectTransform _nextUI;
    [SerializeField]
    private Text _levelUI;
    [SerializeField]
    private RectTransform _player;
    private UnityArmatureComponent _playerDB;
    [SerializeField]
    private GameObject _startTips;
    [SerializeField]
    private Image[] _isChinese;
    [SerializeField]
    private Text[] _isChineseText;
    [SerializeField]
    private GameObject _tips;
    private Image[] _tipsUIs;
    private Text _fontCount;
    private Button _tipsBtn;
    [SerializeField]
    private GameObject _mask;
    [SerializeField]
    private ModificationsPause _pause;
    [SerializeField]
    private GameObject _chance;
    private bool _istips;
    private float _time = 10;

    public static bool IsPlayAnim = true;
    private bool _isTipsStart = true;
    private int _levelindex = 1;
    /// <summary>
    /// Index of the next try marker to spend: 2, then 1, then 0; -1 means no tries are left.
    /// </summary>
    private int _child = 2;
    void Awake()
    {

    }
    private void OnExitBtn()
    {
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("游戏入口");
    }
    // Use this for initialization
    void Start()
    {
        _playerDB = _player.GetComponentInChildren<UnityArmatureComponent>();
        _nextUI = _nextBtn.transform.parent.GetComponent<RectTransform>();
        // Index 0 is the card's own Image, which is why the loops below start at 1.
        _tipsUIs = _tips.GetComponentsInChildren<Image>();
        _fontCount = _tips.GetComponentInChildren<Text>();
        _tipsBtn = _tips.GetComponent<Button>();
        _tipsBtn.onClick.AddListener(OnEndTips);

        _againBtn.onClick.AddListener(OnAgainBtn);
        _nextBtn.onClick.AddListener(OnNextBtn);
        for (int i = 0; i < _exitBtns.Length; i++)
        {
            _exitBtns[i].onClick.AddListener(OnExitBtn);
        }
        SetLevelUI();

        OnStart();
    }
    /// <summary>
    /// Runs once, guarded by _isTipsStart. It relies on ModificationsManager.Instance, which that
    /// class's Awake sets before any Start runs.
    /// </summary>
    private void OnStart()
    {
        if (!_isTipsStart)
        {
            return;
        }
        _isTipsStart = false;
        _mask.SetActive(false);
        ModificationsManager.Instance.Tips();

    }    
    /// <summary>
    /// Slides the win panel away and, once it is hidden, asks the manager for the next level.
    /// </summary>
    private void OnNextBtn()
    {
        Singleton<AudioManager>.Instance.PlayEffect("下一关", false);
        _nextDB.DOLocalMoveY(500, 0.5f);
        _nextUI.DOAnchorPosY(-500, 0.5f).OnComplete(delegate ()
         {
             _nextUI.parent.gameObject.SetActive(false);
             ModificationsManager.Instance.Tips();

         });
    }
    private void OnAgainBtn()
    {
        if (IsMiniGame)
        {
            SceneManager.LoadScene("汉字找茬");
        }
        else
        {
            SceneManager.LoadScene("老师批改作业");
        }
    }
    public void SetTeacherHappy()
    {

    }
    /// <summary>
    /// Flags for the player's entry and exit slides; they let overlapping misses skip or cancel
    /// each other's steps.
    /// </summary>
    bool _isPlayerEntering = false;
    bool _isPlayerExiting = false;


    /// <summary>
    /// The button becomes interactable only after the count text has faded in, so the card cannot
    /// be dismissed mid-fade. Child image 3 shows the odd character.
    /// </summary>
    public void Tips(Sprite font, int count)
    {
        _tips.SetActive(true);
        for (int i = 1; i < _tipsUIs.Length; i++)
        {
            _tipsUIs[i].DOFade(1, 0.5f);
            if (i == 3)
            {
                _tipsUIs[i].sprite = font;
            }
        }
        _fontCount.text = count.ToString();
        _fontCount.DOFade(1, 0.5f).OnComplete(delegate ()
        {
            _tipsBtn.interactable = true;
        });
    }
    private void OnEndTips()
    {
        // Disabled first, so repeated taps during the fade cannot call Reciprocal twice.
        _tipsBtn.interactable = false;
        for (int i = 1; i < _tipsUIs.Length; i++)
        {
            _tipsUIs[i].DOFade(0, 0.5f);
        }
        _fontCount.DOFade(0, 0.5f).OnComplete(delegate ()
        {
            ModificationsManager.Instance.Reciprocal();
            _tips.SetActive(false);
        });
    }
    public void SetLevelUI()
    {
        // LevelIndex is shown as it is; Tips increments it before calling this, so the first level
        // reads 1.
        _levelUI.text = ModificationsManager.Instance.LevelIndex.ToString();
    }
    public void SetNextBtn(string DBName)
    {
        Debug.Log("----------------文字找茬成功加广告-----------");
        _nextUI.transform.parent.gameObject.SetActive(true);
        _nextDB.DOLocalMoveY(0, 0.5f).SetEase(Ease.InOutBack);
        _nextUI.DOAnchorPosY(0, 0.5f).SetEase(Ease.InOutBack);
    }
    public void SetAgainUI()
    {
        Debug.Log("----------------文字找茬失败加广告-----------");
        // Releases any pause: OnContinue resumes time, and the false flag stops a later pause from
        // freezing it.
        _pause.SetTimeScaleBool(false);
        _againUI.gameObject.SetActive(true);
        _againUI.transform.DOLocalMoveY(100, 0.5f).SetEase(Ease.OutBack);
        _againBtn.transform.parent.DOLocalMoveY(-250, 0.5f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// A true flag spends one try. With markers at 2, 1 and 0, the fourth miss finds _child at -1
    /// and calls Fail. A false flag resets all three markers.
    /// </summary>
    public void Chance(bool b)
    {
        if (b)
        {
            if (_child >= 0)
            {
                _chance.transform.GetChild(_child).DOScale(2, 0.5f);
                _chance.transform.GetChild(_child).GetComponent<Image>().DOFade(0, 0.5f);
                _child--;
                // A miss during the exit slide still spends a try but skips the animation.
                if (_isPlayerExiting)
                {
                    return;
                }
                _isPlayerEntering = true;
                _playerDB.animation.Play("3", 1);
                _player.DOAnchorPosX(-200, 0.1f).OnComplete(delegate ()
                {
                    _isPlayerEntering = false;
                    float totalTime = _playerDB.animation.lastAnimationState.totalTime;
                    // The player leaves 3 seconds before the clip's total time runs out; if a new
                    // entry has begun by then, the exit is skipped.
                    SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(totalTime - 3, delegate ()
                    {
                        if (_isPlayerEntering)
                        {
                            return;
                        }
                        _isPlayerExiting = true;

                        _player.DOAnchorPosX(800, 0.1f).OnComplete(delegate ()
                        {
                            _isPlayerExiting = false;
                            if (_isPlayerEntering)
                            {
                                return;
                            }
                            _playerDB.animation.Play("Static", 1);
                        });
                    });
                });
            }
            else
            {
                ModificationsManager.Instance.Fail();
            }
        }
        else
        {
            _child = 2;
            for (int i = 0; i < _chance.transform.childCount; i++)
            {
                _chance.transform.GetChild(i).DOScale(1, 0.2f);
                _chance.transform.GetChild(i).GetComponent<Image>().DOFade(1, 0.2f);
            }
        }
    }
    public void SetTime(float time)
    {
        // A zero time turns the progress off instead of setting it.
        if (time == 0)
        {
            MddificationsNorPro.Instance.SetPro(false);
            return;
        }
        MddificationsNorPro.Instance.SetProgress(time);
    }
}
