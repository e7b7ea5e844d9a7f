/*
 * Drives a target that picks one of its first two children as its armature and scores when hit.
 * With _isSights true it reacts to "Sights" hits and fades out before being destroyed; with it
 * false it reacts to "Birdegg" hits and is deactivated for reuse. Each hit asks for a new enemy,
 * advances the progress mask and spawns a plus-one marker. A UI marker under the Canvas's
 * NormalProgress follows the target on screen until DesUIHp destroys it.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class AimedShotEnemy : MonoBehaviour
{
    [SerializeField] private GameObject _dust;
    [SerializeField] private GameObject _UiHp;
    [SerializeField] private GameObject _plusone;
    [SerializeField] private bool _isSights = true;

    private GameObject _curUiHp;
    private UnityArmatureComponent _enemyDB;
    private int ran;
    void Start()
    {
        // With integer arguments Random.Range excludes the upper bound, so ran is 0 or 1 and picks
        // child 0 or child 1.
        ran = Random.Range(0, 2);
        _enemyDB = transform.GetChild(ran).GetComponent<UnityArmatureComponent>();
        _enemyDB.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // Only egg-hit targets create a marker on enable, and sight targets create none here. The
        // circle trigger is turned back on because a hit turns it off.
        if (_isSights == false)
        {
            _curUiHp = Instantiate(_UiHp);
            GameObject canvas = GameObject.Find("Canvas").gameObject;
            GameObject progress = canvas.transform.Find("NormalProgress").gameObject;
            _curUiHp.transform.parent = progress.transform;
            AimedShotNormalProgress.Instance.SetProgress(60);
            GetComponent<CircleCollider2D>().enabled = true;
        }
    }


    public void CreateUIHp()
    {
        _curUiHp = Instantiate(_UiHp);
        GameObject canvas = GameObject.Find("Canvas").gameObject;
        GameObject progress = canvas.transform.Find("NormalProgress").gameObject;
        _curUiHp.transform.SetParent(progress.transform, false);
        AimedShotNormalProgress.Instance.SetProgress();
    }
    void Update()
    {
        if (_curUiHp != null)
        {
            _curUiHp.transform.localScale = new Vector3(1, 1, 1);
            // The marker sits in screen space just above the target (1.2 world units up, 0.1 left)
            // and is converted every frame, so it follows the target's movement.
            _curUiHp.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(-0.1f, 1.2f, 0f));

        }
    }
    public void DesSelf()
    {
        if (_enemyDB != null)
        {
            GameObject plusone = Instantiate(_plusone);
            plusone.transform.position = transform.position + new Vector3(0.5f, 0.5f, 0f);
        }
    }
    public void DesUIHp()
    {
        if (_curUiHp != null)
        {
            Destroy(_curUiHp);
        }
        // Sight targets also start their Hit2 exit here. _enemyDB stays null until Start, so a
        // call before Start only removes the marker.
        if (_isSights == true && _enemyDB != null)
        {

            transform.tag = "Untagged";
            GetComponent<BoxCollider2D>().enabled = true;
            _enemyDB.animation.Play("Hit2", 1);
            _enemyDB.AddDBEventListener(EventObject.COMPLETE, OnDes);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Sights" && _isSights == true)
        {
            Debug.Log(collision.name);
            // Disabling the circle trigger keeps further sight hits from scoring this target
            // again.
            GetComponent<CircleCollider2D>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = true;
            collision.GetComponent<AimedShotPlayerBullet>().Hit();
            Debug.Log("踢中标靶声音");
            Singleton<AudioManager>.Instance.PlayEffect("target", false);
            GameObject plusone = Instantiate(_plusone);
            plusone.transform.position = transform.position + new Vector3(0.5f, 0.5f, 0f);
            _enemyDB = transform.GetChild(ran).GetComponent<UnityArmatureComponent>();
            AimedShotManager.Instance.CreateEnemy(true);
            DesUIHp();
            _enemyDB.animation.Play("Hit2", 1);
            transform.tag = "Untagged";
            _enemyDB.AddDBEventListener(EventObject.COMPLETE, OnDes);
            UIObjectMask.Instance.AddNormalProgress();
        }
        if(collision.tag == "Birdegg" && _isSights == false)
        {
            // As with a ball, the hit turns the trigger off until the target is enabled again.
            GetComponent<CircleCollider2D>().enabled = false;
            GameObject plusone = Instantiate(_plusone);
            plusone.transform.position = transform.position + new Vector3(0.5f, 0.5f, 0f);
            DesUIHp();
            UIObjectMask.Instance.AddNormalProgress();
            AimedShotManager.Instance.CreateEnemy(true);
            _enemyDB.animation.Play("Hit2", 1);
            transform.tag = "Untagged";
            // OnSetActive, not OnDes, keeps the object for reuse: it is deactivated and reset to
            // Static rather than destroyed.
            _enemyDB.AddDBEventListener(EventObject.COMPLETE, OnSetActive);


        }
    }
    private void OnSetActive(string type, EventObject eventObject)
    {
        _enemyDB.RemoveDBEventListener(EventObject.COMPLETE, OnSetActive);
        GameObject dust = Instantiate(_dust);
        dust.transform.position = transform.position;
        dust.transform.localScale = transform.localScale;
        gameObject.SetActive(false);
        _enemyDB.animation.Play("Static", 0);
    }


    private void OnDes(string type, EventObject eventObject)
    {
        _enemyDB.RemoveDBEventListener(EventObject.COMPLETE, OnDes);

        GameObject dust = Instantiate(_dust);
        dust.transform.position = transform.position;
        dust.transform.localScale = transform.localScale;
        // Destroy waits until the first mesh under the armature has faded out over 1.5 s, and the
        // null check covers the object already being gone by then.
        _enemyDB.transform.GetChild(0).GetComponent<MeshRenderer>().material.DOFade(0, 1.5f).onComplete = () =>
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        };

    }
}
