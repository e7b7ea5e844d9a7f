using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel that offers to continue a failed game. Its continue button dispatches "WVContinue"
/// and its exit button "WVExit", each followed by the game's name; both hide the panel. It must
/// sit on an active object so that Awake sets Instance.
/// </summary>
public class WatchVideoContinue : MonoBehaviour
{
    public static WatchVideoContinue Instance;

    [SerializeField]
    private GameObject _panel;
    [SerializeField]
    private Button _continueBtn;
    [SerializeField]
    private Button _exitBtn;

    /// <summary>
    /// Game names by the number SetContinueUI is given.
    /// </summary>
    private static readonly string[] _games = { "AimedShot" };
    private int _game;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _continueBtn.onClick.AddListener(() => { OnBtn("WVContinue"); });
        _exitBtn.onClick.AddListener(() => { OnBtn("WVExit"); });
    }

    public void SetContinueUI(int game, bool show)
    {
        _game = game;
        _panel.SetActive(show);
    }

    private void OnBtn(string msg)
    {
        _panel.SetActive(false);
        MessageCenter.DispatchMessage(msg + _games[_game], new MessageEntity(this));
    }
}
