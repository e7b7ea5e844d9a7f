/*
 * Coordinates the dribbling run. At Start it finds the background, UI canvas and player armature
 * by object name. Other scripts go through the static Instance to start or stop scrolling, report
 * obstacle hits, show the drag hint and finish the level. In tutorial mode (Course) the run starts
 * stopped and waits for the UI start button; otherwise only the intro voice plays. Reaching the
 * finish shows the greeting animation, and five seconds later bumps the saved progress counter and
 * sends the end animation message.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;
using UnityEngine.SceneManagement;

public class DribbleTrainingManager : MonoBehaviour
{
    public static DribbleTrainingManager Instance;


    public bool Course;

    private UnityArmatureComponent _playerDB;

    [SerializeField]
    private GameObject _Tips;
    private GameObject _curTips;

    private DribbleTrainingBG _bg;


    [SerializeField]
    private UnityArmatureComponent _endDB;


    private Vector3 _tipspos;

    private DribbleTrainingUI _ui;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

        _bg = GameObject.Find("BG").GetComponent<DribbleTrainingBG>();
        _ui = GameObject.Find("Canvas").GetComponent<DribbleTrainingUI>();

        // The player's armature sits on the first child of the object named "Player".
        _playerDB = GameObject.Find("Player").transform.GetChild(0).GetComponent<UnityArmatureComponent>();
       
        if (Course)
        {
            VoiceManager.Instance.PlayVoices("训练运球和反应速度");
            SetBgMove(false);
        }
        else
        {
            VoiceManager.Instance.PlayVoices("开始训练运球和提高反应速度吧");
        }
    }
    public void Obstacle(bool b)
    {
        _bg.SetObstacle(b);
    }
    public void SetBgMove(bool b)
    {
        _bg.SetMove(b);
        // Only starting switches to the Run clip; stopping leaves whatever clip is playing.
        if(b)
            _playerDB.animation.Play("Run", 0);


        // In the tutorial, starting or stopping the background hides any drag hint left by
        // SetTips.
        if (Course && _curTips != null)
        {
            _curTips.SetActive(false);
        }
    }

    public DribbleTrainingUI GetUi()
    {
        return _ui;
    }



    public void ReachTheFinishLine()
    {
        _endDB.transform.parent.gameObject.SetActive(true);
        _endDB.animation.Play("Greet", 0);


        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
            Singleton<AudioManager>.Instance.PlayEffect("闪亮3");
        });

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(5, () => {
            PlayerPrefs.SetInt("Footballindex", PlayerPrefs.GetInt("Footballindex") + 1);
            MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", new MessageEntity(null, "小漫画_画面2"));
        });
    }

    public void SetBgEnd()
    {
        _bg.SetEnd();
    }
    public void SetTips(bool b, Vector3 pos)
    {
        // The previous hint is destroyed first, so at most one exists; passing false only removes
        // it.
        Destroy(_curTips);
        if (b)
        {
            _tipspos = pos;
            _curTips = Instantiate(_Tips);
            SetTips();
        }
    }
    /// <summary>
    /// Loops forever: scale down, drop to y 0, scale up, fade out, then restart at the saved
    /// position until the hint is destroyed or replaced.
    /// </summary>
    private void SetTips()
    {
        GameObject tips = _curTips;
        _curTips.transform.position = _tipspos;
        _curTips.GetComponent<SpriteRenderer>().material.DOFade(1, 0.1f);

        _curTips.transform.DOScale(0.7f, 0.5f).onComplete = () => {
            _curTips.transform.DOMoveY(0, 0.5f).onComplete = () => {
                _curTips.transform.DOScale(1, 0.3f).onComplete = () =>
                {

                    _curTips.GetComponent<SpriteRenderer>().material.DOFade(0, 0.5f).onComplete = () =>
                    {
                        // tips is the hint this loop began with. Unity's == treats a destroyed
                        // object as null, so the loop stops once that hint is destroyed or a newer
                        // one becomes _curTips.
                        if (tips != null && tips == _curTips)
                            SetTips();
                    };
                };
            }; };
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
