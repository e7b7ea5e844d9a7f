/*
 * Runs the tutorial overlay. OnEnable hides every hint, fades in page one and disables the
 * player's input. SetMove loops a demo: the hand shrinks, the reticle moves to the enemy and the
 * player kicks. The ball then flies there, and everything snaps back before the loop starts again.
 * Each mouse press advances a page. The third press restores input, spawns the first enemy, fades
 * in the level UI and deactivates the overlay.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AimedShotTips : MonoBehaviour
{
    [SerializeField]
    private GameObject _player;
    [SerializeField]
    private GameObject _enemy;
    [SerializeField]
    private GameObject _Sights;
    [SerializeField]
    private GameObject _weapons;
    [SerializeField]
    private GameObject _hand;
    /// <summary>
    /// Demo start positions recorded in Start, which each demo cycle restores.
    /// </summary>
    private Vector3 _selfSights;
    private Vector3 _selfweapons;
    [SerializeField]
    private GameObject[] _tipsText;
    [SerializeField]
    private GameObject[] _tipss;
    [SerializeField]
    private DragonBones.UnityArmatureComponent _boardDB;
    [SerializeField]
    private Text[] _levelUI;
    int _tipsindex = 0;
    /// <summary>
    /// Fade-in time for hints and the board.
    /// </summary>
    float _time = 0.8f;
    // Start is called before the first frame update
    void Start()
    {
        _selfSights = _Sights.transform.position;
        _selfweapons = _weapons.transform.position;
        SetMove();
    }
    private void OnEnable()
    {
        SetFade();
        SetMove();
        _tipsText[0].SetActive(true);
        _tipss[0].SetActive(true);
        _tipss[0].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(1f, _time);
        _tipsText[0].GetComponent<Text>().DOFade(1, _time);
        // Reset so the first press after enabling shows page 1.
        _tipsindex = 0;
        _tipsText[0].transform.parent.gameObject.SetActive(true);
        // Blocks kicking until the final page is passed.
        _player.GetComponent<AimedShotPlayer>().SetMouse(false);
    }
    void SetFade()
    {
        // Short fades hide the hints and the board before any page shows.
        _tipss[0].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 0.1f);
        for (int i = 0; i < _tipss[1].transform.childCount; i++)
        {
            _tipss[1].transform.GetChild(i).GetComponent<SpriteRenderer>().DOFade(0f, 0.1f);
        }
        _tipss[2].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0f, 0.1f);
        for (int i = 0; i < _tipsText.Length; i++)
        {
            _tipsText[i].GetComponent<Text>().DOFade(0, 0.1f);
        }
        // Only fades the board when its "木板" child carries a MeshRenderer.
        if (_boardDB.transform.Find("木板").GetComponent<MeshRenderer>()!=null)
        {      
            _boardDB.transform.Find("木板").GetComponent<MeshRenderer>().material.DOFade(0, 0.1f);
        }
    }
    void SetMove()
    {

        // Checked at the start of each cycle, so the loop ends once the overlay has been
        // deactivated.
        if (this.gameObject.activeSelf)
        {
            _hand.transform.DOScale(0.5f, 0.3f).onComplete = () => {
                // On page 2 each cycle shows the board before the shot and cracks it on arrival.
                if (_tipsindex==2)
                {
                    _boardDB.animation.Play("Static", 0);
                    _boardDB.transform.Find("木板").GetComponent<MeshRenderer>().material.DOFade(1f, _time);
                }
                 _Sights.transform.DOMove(_enemy.transform.position, 1.2f).onComplete = () => {
                     _player.GetComponent<AimedShotPlayer>().PlayDB();
                     _hand.transform.DOScale(0.7f, 0.3f);
                     _weapons.transform.DOScale(0.2f, 0.5f);
                     _weapons.transform.DOMove(_enemy.transform.position, 0.5f).onComplete = () => {
                         if (_tipsindex == 2)
                         {
                             _boardDB.animation.Play("Crack2", 1);
                             _boardDB.transform.Find("木板").GetComponent<MeshRenderer>().material.DOFade(0, 0.1f);
                         }                     
                         // Snapping back and rescaling the ball to 0.6 readies the next cycle.
                         _Sights.transform.position = _selfSights;
                         _weapons.transform.position = _selfweapons;
                         _weapons.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                         SetMove();
                     };
                 };
            };
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Any press advances, including presses over UI; indices past 3 fall to default.
        if (Input.GetMouseButtonDown(0))
        {
            _tipsindex++;
            switch (_tipsindex)
            {
                case 1:
                    VoiceManager.Instance.PlayVoices("标靶被遮挡时，需要避开障碍物");
                    _tipsText[0].SetActive(false);
                    _tipss[0].SetActive(false);
                    _tipsText[1].SetActive(true);
                    _tipss[1].SetActive(true);
                    for (int i = 0; i < _tipss[1].transform.childCount; i++)
                    {
                        // Fades in every child of the page 2 hint.
                        _tipss[1].transform.GetChild(i).GetComponent<SpriteRenderer>().DOFade(1f, _time);
                    }
                    _tipsText[1].GetComponent<Text>().DOFade(1f, _time);
                    break;
                case 2:
                    VoiceManager.Instance.PlayVoices("木板需要先击碎再射击");
                    _tipss[2].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(1f, _time);
                    _tipsText[2].GetComponent<Text>().DOFade(1, _time);
                    _tipsText[1].SetActive(false);
                    _tipss[1].SetActive(false);
                    _tipsText[2].SetActive(true);
                    _tipss[2].SetActive(true);
                    // Shows the intact board before the demo loop reaches it.
                    _boardDB.animation.Play("Static", 0);
                    _boardDB.transform.Find("木板").GetComponent<MeshRenderer>().material.DOFade(1f, _time);
                    break;
                case 3:
                    _tipsText[2].SetActive(false);
                    _tipss[2].SetActive(false);
                    _player.GetComponent<AimedShotPlayer>().SetMouse(true);
                    _tipsText[0].transform.parent.gameObject.SetActive(false);
                    // The game proper starts here; deactivating the overlay stops this Update and
                    // ends the demo loop.
                    AimedShotManager.Instance.CreateEnemy(true);
                    _levelUI[0].DOFade(1, 1.5f);
                    _levelUI[1].DOFade(1, 1.5f);
                    this.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }

        }
    }
}
