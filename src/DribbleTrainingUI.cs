/*
 * Sets up the dribbling UI. It localizes each listed Text by its object name and wires the jump
 * and slide buttons to the player. In tutorial mode it also wires the start and replay buttons.
 * The player calls SetTips to show or hide the pulsing pointer and its companion tip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class DribbleTrainingUI : MonoBehaviour
{
    public bool Course;

    [SerializeField]
    private GameObject _player;
    [SerializeField]
    private Button _jump;
    [SerializeField]
    private Button _slip;


    [SerializeField]
    private GameObject[] _tips;


    [SerializeField]
    private Button[] _teachingbtn;

    [SerializeField]
    private Text[]texts;

    private void Start()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = LanguageLocalization.GetLanguage(texts[i].name);
        }

        if (Course)
        {
            // Loops scaling to 0.8 and back for the whole scene; SetTips only moves and toggles
            // this pointer.
            _tips[0].transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            _teachingbtn[0].onClick.AddListener(() => {
                Singleton<AudioManager>.Instance.PlayEffect("Level1Button");
                DribbleTrainingManager.Instance.SetBgMove(true);
                // Hides the whole panel that holds the start button.
                _teachingbtn[0].transform.parent.gameObject.SetActive(false);

            });

            _teachingbtn[1].onClick.AddListener(() => {
                Singleton<AudioManager>.Instance.PlayEffect("Level1Button");
                // Loads this same scene again.
                SceneManager.LoadSceneAsync("DribbleTraining");
            });
        }




        _jump.onClick.AddListener(()=> {
            _player.GetComponent<DribbleTrainingPlayer>().SetJumpBool();
        });

        _slip.onClick.AddListener(()=> {
            _player.GetComponent<DribbleTrainingPlayer>().SetSlipBool();
        });
    }

    public void SetTips(bool b)
    {
        _tips[0].SetActive(b);
        _tips[1].SetActive(b);
    }

    /// <summary>
    /// Index 1 reveals the slide button and points at it; any other value, such as the 2 the player
    /// passes, does the same for jump. The pointer is placed 100 to the right of and 120 below the
    /// button's position.
    /// </summary>
    public void SetTips(int index)
    {
        _tips[0].SetActive(true);
        _tips[1].SetActive(true);

        if(index == 1)
        {
            _slip.gameObject.SetActive(true);
            _tips[0].transform.position = _slip.transform.position + new Vector3(100,-120,0);
        }
        else
        {
            _jump.gameObject.SetActive(true);
            _tips[0].transform.position = _jump.transform.position + new Vector3(100, -120, 0);
        }
    }



}
