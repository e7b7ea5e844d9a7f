/*
 * Runs a target shielded by a board: the first "Sights" hit breaks the board and the second one
 * scores. Each enable resets the single board life, shows the board child again and places a new
 * UI marker above the target under NormalProgress, while Start begins an endless pulse of the
 * board's alpha. Scoring plays Hit2 on the second child, asks for a new enemy and deactivates this
 * object when the animation ends, so it can be enabled again.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class AimedShotEnemy2 : MonoBehaviour
{
    [SerializeField] private GameObject _plusone;
    [SerializeField] private GameObject _dust;
    [SerializeField] private GameObject _UiHp;

    private GameObject _wall;
    private GameObject _curUiHp;
    private GameObject _child;
    int _Hp = 1;

    void OnEnable()
    {
        _child = transform.GetChild(0).gameObject;
        _wall = _child.transform.Find("木板").gameObject;
        _Hp = 1;
        transform.GetChild(0).gameObject.SetActive(true);
        _curUiHp = Instantiate(_UiHp);
        GameObject canvas = GameObject.Find("Canvas").gameObject;
        GameObject progress = canvas.transform.Find("NormalProgress").gameObject;
        _curUiHp.transform.SetParent(progress.transform);
        AimedShotNormalProgress.Instance.SetProgress();
        // Setting the position here as well places the marker correctly before the first Update.
        _curUiHp.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(-0.1f, 1.2f, 0f));
    }

    void Start()
    {
        // SetFade starts once and keeps itself going: it fades to 0.6 over 1 s, back to 1 over 2
        // s, then repeats.
        SetFade();
    }

    void Update()
    {
        if (_curUiHp != null)
        {
            _curUiHp.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(-0.1f, 1.2f, 0f));
        }
    }
    private void SetFade()
    {
        _wall.GetComponent<MeshRenderer>().material.DOFade(0.6f, 1).onComplete = () =>
        {
            _wall.GetComponent<MeshRenderer>().material.DOFade(1, 2).onComplete = () =>
            {
                SetFade();
            };
        };
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Sights")
        {
           
            collision.GetComponent<AimedShotPlayerBullet>().Hit();
            // With _Hp at 1, the first sight hit breaks the board (1 to 0) and the second one
            // scores.
            if (_Hp > 0)
            {
                _Hp--;
                Debug.Log("踢碎木板声音");
                Singleton<AudioManager>.Instance.PlayEffect("crack", false);
                _child.GetComponent<UnityArmatureComponent>().animation.Play("Crack1", 1);
                // OnDes hides the board once Crack1 completes and rewinds it to Static for the
                // next enable.
                _child.GetComponent<UnityArmatureComponent>().AddDBEventListener(EventObject.COMPLETE, OnDes);
            }
            else if (_Hp == 0)
            {
                // Hp goes below 0, so no later ball scores again before OnEnable resets it.
                _Hp--;
                Debug.Log("踢中标靶声音");
                Singleton<AudioManager>.Instance.PlayEffect("target", false);
                GameObject plusone = Instantiate(_plusone);
                plusone.transform.position = transform.position + new Vector3(0.5f, 0.5f, 0f);
                UIObjectMask.Instance.AddNormalProgress();
                AimedShotManager.Instance.CreateEnemy(true);
                Destroy(_curUiHp);
                transform.GetChild(1).GetComponent<UnityArmatureComponent>().animation.Play("Hit2", 1);
                transform.GetChild(1).GetComponent<UnityArmatureComponent>().AddDBEventListener(EventObject.COMPLETE, OnSetActive);
            }

        }

    }
    private void OnSetActive(string type, EventObject eventObject)
    {
        GameObject dust = Instantiate(_dust);
        dust.transform.position = transform.position;
        dust.transform.localScale = transform.localScale;

        // Removing the listener here keeps one OnSetActive per score, since each score adds it
        // again.
        transform.GetChild(1).GetComponent<UnityArmatureComponent>().RemoveDBEventListener(EventObject.COMPLETE, OnSetActive);
        gameObject.SetActive(false);
        // Static is played after SetActive(false), leaving the scoring armature reset for reuse.
        transform.GetChild(1).GetComponent<UnityArmatureComponent>().animation.Play("Static", 1);
    }
    private void OnDes(string type, EventObject eventObject)
    {
        _child.GetComponent<UnityArmatureComponent>().RemoveDBEventListener(EventObject.COMPLETE, OnDes);
        _child.SetActive(false);
        _child.GetComponent<UnityArmatureComponent>().animation.Play("Static", 0);
    }
}
