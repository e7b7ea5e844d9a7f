/*
 * Plays a two-part comic. A localized title fades and shakes in, then the left DragonBones
 * armature plays, and its completion starts the right armature. When the right side has completed
 * and VoiceManager reports its narration finished, Update loads the level select scene and removes
 * the comic. The skip button does the same at once and stops the narration. Each visit raises the
 * saved PlayTimes count, up to 4.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class Game_Animations : MonoBehaviour
{
    public UnityEngine.Animation animationLeft;
    public UnityEngine.Animation animationRight;

    public Image[] imgs;
    public string name;

    [SerializeField]
    private Button _btnSkip;
    [SerializeField]
    private Text _txtTitle;

    private UnityArmatureComponent _leftBone;
    private UnityArmatureComponent _rightBone;

    private bool _isAnimFinish = false;
    // Use this for initialization
    void Start ()
    {
        Singleton<UI_ShowAd>.Instance.LoadNShow(false);
        _btnSkip.onClick.AddListener(OnBtnSkipClick);

        _leftBone = animationLeft.gameObject.GetComponent<UnityArmatureComponent>();
        _rightBone = animationRight.gameObject.GetComponent<UnityArmatureComponent>();

        _txtTitle.gameObject.SetActive(true);
        // name is a localization key, not the displayed text.
        _txtTitle.text = LanguageLocalization.GetLanguage(name);

        _txtTitle.DOFade(1, 0.5f);
        // The left animation starts only when the shake tween ends, through onComplete.
        _txtTitle.transform.DOShakeScale(0.8f, 1f, 10, 90, true).onComplete = OnDoTextComplete;

        _leftBone.AddDBEventListener(EventObject.COMPLETE, OnLeftBoneAnimComplete);
        _rightBone.AddDBEventListener(EventObject.COMPLETE, OnRightBoneAnimComplete);

        _isAnimFinish = false;
    }
    private void OnDoTextComplete()
    {
        animationLeft.gameObject.SetActive(true);
        animationLeft.Play();
        // The opening clip is named either Step or Step1; with neither, the bone plays nothing.
        if (_leftBone.animation.animationNames.Contains("Step"))
        {
            _leftBone.animation.Play("Step", 1);
        }
        else if (_leftBone.animation.animationNames.Contains("Step1"))
        {
            _leftBone.animation.Play("Step1", 1);
        }       
    }

    void Update()
    {
        // Both the animations and the voice chain must be done. IsFinishEffect is cleared at once
        // so later frames do not load the scene again before this object is destroyed.
        if(_isAnimFinish == true && VoiceManager.Instance.IsFinishEffect == true)
        {
            LoadToMiniGame();
            VoiceManager.Instance.IsFinishEffect = false;
            Destroy(gameObject, 1);
        }
    }

    private void OnLeftBoneAnimComplete(string type, EventObject eventObject)
    {
        animationRight.gameObject.SetActive(true);
        animationRight.Play();
        // -1 loops the left side's Step (or Step1) while the right side plays.
        _leftBone.animation.Play(_leftBone.animation.animationNames.Contains("Step") ? "Step" : "Step1", -1);
        // The right armature's clip is Step or newAnimation; 1 asks for a single play, whose
        // COMPLETE event ends the sequence.
        if (_rightBone.animation.animationNames.Contains("Step"))
        {
            _rightBone.animation.Play("Step", 1);
        }
        else if(_rightBone.animation.animationNames.Contains("newAnimation"))
        {
            _rightBone.animation.Play("newAnimation", 1);
        }
    }

    private void OnRightBoneAnimComplete(string type, EventObject eventObject)
    {
        _isAnimFinish = true;
        _rightBone.animation.Play("Step", -1);
    }

    private void OnBtnSkipClick()
    {
        LoadToMiniGame();
        // Stops the narration chain so it does not keep going after the scene change;
        // IsFinishEffect is not set here.
        VoiceManager.Instance.StopDelayCallVoices();        
        Destroy(gameObject, 1);

    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    private void LoadToMiniGame()
    {
        // PlayTimes counts up to 4 and then stays there; a missing key reads as 0, so the first
        // visit stores 1.
        if (PlayerPrefs.GetInt("PlayTimes") <4)
        {
            PlayerPrefs.SetInt("PlayTimes", PlayerPrefs.GetInt("PlayTimes")+1);
        }
        SceneMgr.Instance.LoadNextScene("关卡选择");
    }
    public void SetColor(Color color)
    {
        foreach (Image img in imgs)
        {
            img.color = color;
        }
    }


    public void SetBtnColor(Color color)
    {
        this._btnSkip.gameObject.GetComponent<Image>().color = color;
        // Besides the colour, the button sprite is replaced with the localized 跳过 image.
        this._btnSkip.gameObject.GetComponent<Image>().sprite = LanguageLocalization.GetSprite("跳过");
    }

	
}
