/*
 * Runs the team-uniform mini-game as a chain of stages. After a voice prompt the style rope drops
 * in, and SetJigsaw spawns the chosen puzzle. Each placed piece calls AddJigsaw until five
 * complete it, and SetColour then switches to the spray stage. The spray gun calls ShowCards, a
 * placed number card calls SelectLabel, and a placed badge calls SetEnd. The static Instance, set
 * in Awake, is how the piece and gun scripts reach these stage methods, so the scene relies on a
 * single manager.
 */
using UnityEngine;
using DG.Tweening;
public class CustomGownsManager : MonoBehaviour
{
    public static CustomGownsManager Instance;

    [SerializeField]
    private GameObject _rope;


    [SerializeField]
    private GameObject[] _jigsaws;

    /// <summary>
    /// Chosen style index, kept so SetColour can pick the matching sprites once the puzzle is done.
    /// </summary>
    private int _style;

    /// <summary>
    /// Lets the completion particle effect spawn only once, even if the counter reaches five again
    /// later.
    /// </summary>
    private bool _jigsawtexiaobool = true;

    [SerializeField]
    private ParticleSystem _jigsawtexiao;

    [SerializeField]
    private GameObject _jigsaw;
    private int _jigsawcount;




    [SerializeField]
    private GameObject _colour;

    [SerializeField]
    private Sprite[] _colourstyle;

    [SerializeField]
    private GameObject _showcards;

    [SerializeField]
    private GameObject _selectlabel;

    [SerializeField]
    private GameObject _texiao;

    private void Awake()
    {
        Instance = this;    
    }
    void Start()
    {
        VoiceManager.Instance.PlayVoices("定制属于自己的队服");
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () => { 
            VoiceManager.Instance.PlayVoices("选择一个你喜欢的款式");
            _rope.transform.DOMoveY(3,0.5f).SetEase(Ease.OutBack);
        });
        
    }
    /// <summary>
    /// x indexes _jigsaws here and _colourstyle later in SetColour, so it must be valid for both
    /// arrays.
    /// </summary>
    public void SetJigsaw(int x)
    {

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
            VoiceManager.Instance.PlayVoices("拖动碎片把衣服拼起来");
        });
        _style = x;
        _rope.SetActive(false);
        _jigsaw.SetActive(true);
        GameObject obj = Instantiate(_jigsaws[x]);
        // Parenting under _jigsaw means the spawned puzzle is hidden along with it when SetColour
        // deactivates that object.
        obj.transform.parent = _jigsaw.transform;
    }


    public void AddJigsaw()
    {
        _jigsawcount++;
        // Number cards and badges also call AddJigsaw after snapping, so the count restarts from
        // zero here once a puzzle completes.
        if (_jigsawcount >= 5)
        {
            _jigsawcount = 0;
            Singleton<AudioManager>.Instance.PlayEffect("完成1");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
                VoiceManager.Instance.PlayVoices("喷涂上队服的颜色");
            });
            Debug.Log("拼图完成");
            if (_jigsawtexiaobool)
            {
                _jigsawtexiaobool = false;
                Instantiate(_jigsawtexiao);
            }
            SetColour();
        }

    }





    public void ShowCards()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
            VoiceManager.Instance.PlayVoices("选择一个属于自己的号码");
        });
        // The spray gun destroys itself while the button is still held, so its own OnMouseUp never
        // stops this looping sound.
        Singleton<AudioManager>.Instance.StopEffect("喷漆");
        _showcards.SetActive(true);
    }

    public void SelectLabel()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
            VoiceManager.Instance.PlayVoices("选择一个属于自己的队标");
        });
        MessageCenter.DispatchMessage("ShowcardsOver", null);
        _selectlabel.SetActive(true);
    }


    public void SetEnd()
    {
        Debug.Log("texiao");
        _texiao.SetActive(true);
        MessageCenter.DispatchMessage("ShowGameOverEffect", new MessageEntity(null, 1));

        Singleton<AudioManager>.Instance.PlayEffect("闪亮1");
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(6, () => {
            // Six seconds after the end effect, the saved progress counter goes up by one before
            // the end animation message is sent.
            PlayerPrefs.SetInt("Footballindex", PlayerPrefs.GetInt("Footballindex") + 1);

            MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", new MessageEntity(null, "小漫画_画面3"));
        });
    }
    private void SetColour()
    {
        _jigsaw.SetActive(false);
        _colour.SetActive(true);
        // The two layers use entries _style and _style + 3, so _colourstyle needs at least _style
        // + 4 sprites; for style 1 the layers get sprites 1 and 4.
        _colour.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = _colourstyle[_style];
        _colour.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = _colourstyle[_style + 3];
    }
}
