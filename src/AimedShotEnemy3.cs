/*
 * Runs a target whose _nail drops when hit: a "Sights" hit plays the Hit animation on the nail's
 * child, then the nail's sprite shows and the nail moves to local y 0 over 0.5 s. When that move
 * ends the target scores, asks AimedShotManager for a new enemy, removes its UI marker, spawns
 * dust and deactivates, and the nail goes back to the spot saved in Start. Each enable replays a
 * voice line, turns the trigger back on, restarts the tip animation and creates a new marker.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class AimedShotEnemy3 : MonoBehaviour
{
    [SerializeField] private GameObject _plusone;
    [SerializeField] private GameObject _dust;
    [SerializeField] private GameObject _UiHp;
    [SerializeField] private GameObject _tips;

    private GameObject _nail;
    private Vector3 _self;//出生位置
    private GameObject _curUiHp;

    void Start()
    {
        _nail = transform.Find("钉子").gameObject;
        _self = _nail.transform.localPosition;
    }

    private void TipsMove()
    {
        // TipsMove keeps the tip moving between local x -1.7 and -2, 0.5 s for each leg, by
        // calling itself from the last completion.
        _tips.transform.DOLocalMoveX(-1.7f, 0.5f).onComplete = () =>
        {
            _tips.transform.DOLocalMoveX(-2, 0.5f).onComplete = () =>
            {
                TipsMove();
            };
        };
    }
    private void OnEnable()
    {
        VoiceManager.Instance.PlayVoices("射中足球让他掉下来击中标靶");
        GetComponent<CircleCollider2D>().enabled = true;
        // Killing the old tweens first keeps a second TipsMove loop from running alongside the one
        // left from an earlier enable.
        _tips.transform.DOKill();
        TipsMove();
        _curUiHp = Instantiate(_UiHp);
        GameObject canvas = GameObject.Find("Canvas").gameObject;
        GameObject progress = canvas.transform.Find("NormalProgress").gameObject;
        _curUiHp.transform.parent = progress.transform;
        AimedShotNormalProgress.Instance.SetProgress();

    }


    void Update()
    {
        if (_curUiHp != null)
        {
            _curUiHp.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0.4f, 1.8f, 0f));
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Sights")
        {
            // One hit drops the ball; the trigger is off until the next enable.
            GetComponent<CircleCollider2D>().enabled = false;
            collision.GetComponent<AimedShotPlayerBullet>().Hit();
            _nail.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("Hit", 1);
            _nail.transform.GetChild(0).GetComponent<UnityArmatureComponent>().AddDBEventListener(EventObject.COMPLETE, onHit);

        }
    }
    private void onHit(string type, EventObject eventObject)
    {
        _nail.transform.GetChild(0).GetComponent<UnityArmatureComponent>().RemoveDBEventListener(EventObject.COMPLETE, onHit);
        _nail.GetComponent<SpriteRenderer>().enabled = true;
        _nail.transform.DOLocalMoveY(0, 0.5f).onComplete = () =>
        {
            Debug.Log("踢中标靶声音");
            Singleton<AudioManager>.Instance.PlayEffect("target", false);
            GameObject plusone = Instantiate(_plusone);
            plusone.transform.position = transform.position + new Vector3(0.5f, 0.5f, 0f);
            UIObjectMask.Instance.AddNormalProgress();
            AimedShotManager.Instance.CreateEnemy(true);
            Destroy(_curUiHp);
            GameObject dust = Instantiate(_dust);
            dust.transform.position = transform.position;
            dust.transform.localScale = transform.localScale;
            gameObject.SetActive(false);
            // This reset comes after deactivation and puts the nail back at its saved start, so
            // the next enable can drop it again.
            _nail.transform.localPosition = _self;
        };
    }
}
