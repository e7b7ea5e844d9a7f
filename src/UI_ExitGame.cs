/*
 * A persistent singleton that opens an exit dialog when Escape is pressed outside the loading
 * scene. Show pauses the game by setting timeScale to 0 and matches the canvas reference
 * resolution to the screen orientation. It also reloads localized images and picks a random
 * promoted game, whose icon and package the Go button then use. Close sets timeScale back to 1.
 * Copies created by later scene loads destroy themselves in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_ExitGame : Singleton<UI_ExitGame>
{
    public GameObject objExitUI;  //关闭游戏的界面UI

    [SerializeField]
    private Image[] _imgs;

    private List<SpreadUINode> _spreadUIList; //存储游戏的List
    [SerializeField]
    private Image _gameIcon;   //游戏的Icon
    [SerializeField]
    private Button _btnGo;  //跳转游戏的按钮

    private UI_More _uiMore;

    private int _index;

    public List<SpreadUINode> SpreadUIList
    {
        get
        {
            // Lazily takes the shared list from UIMoreGameConfig.
            if (_spreadUIList == null)
            {
                _spreadUIList = UIMoreGameConfig.Instance.SpreadUIList;
            }
            return _spreadUIList;
        }
    }

    void Awake()
    {
        // When Instance refers to another object, this copy is destroyed; otherwise it is kept
        // across scene loads.
        if (Instance.gameObject != this.gameObject)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void Start()
    {
        if (_uiMore == null)
        {
            _uiMore = gameObject.AddComponent<UI_More>();
        }
        // The lambda reads _index at click time, so it opens whichever game SetGameIcon picked
        // most recently.
        _btnGo.onClick.AddListener(() => { _uiMore.GoToApp(SpreadUIList[_index].Packname); });
    }
    void SetGameIcon()     //进入界面时随机游戏的显示
    {
        // Integer Random.Range excludes the upper bound, so _index stays within the list. An empty
        // list makes the indexing below throw.
        _index = UnityEngine.Random.Range(0, SpreadUIList.Count);
        _gameIcon.sprite = Resources.Load<Sprite>("Sprite/" + SpreadUIList[_index].Sprite);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name != "SceneLoading")
                Show();
        }
    }

    void SetImg()
    {
        for (int i = 0; i < _imgs.Length; i++)
        {
            _imgs[i].sprite = LanguageLocalization.GetImg(_imgs[i].gameObject.name);
            _imgs[i].SetNativeSize();
        }
    }
    //显示点击退出按钮时游戏暂停
    public void Show()
    {
        // Returning while the dialog is open stops repeated Escape presses from picking a new icon
        // and replaying the sound.
        if (objExitUI.activeSelf == true)
            return;
        if (Screen.orientation==ScreenOrientation.LandscapeLeft)
        {
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920,1080);
        }
        else
        {
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080,1920);          
        }
        SetImg ();
        // The game stays paused until Close runs; ExitGame quits without restoring timeScale.
        Time.timeScale = 0;
        AudioManager.Instance.PlayEffect("按钮");
        objExitUI.SetActive(true);
        SetGameIcon();
    }
    //关闭游戏时继续游戏
    public void Close()
    {
        Time.timeScale = 1;
        AudioManager.Instance.PlayEffect("按钮");
        objExitUI.SetActive(false);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
