/*
 * Runs a boss that patrols side to side, lays bombs on a repeating timer and loses one of five
 * life points per "Sights" hit. CreateBullet runs every 2 seconds after a 3-second delay; while
 * _isInvoke allows it, it plays LayBomb and sets _istime, and Update then spawns one bomb that
 * flies to the player. Other scripts reach the boss through the static Instance to stop bomb
 * laying and clear live bombs.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class AimedShotBoss : MonoBehaviour
{
    public static AimedShotBoss Instance;
    [SerializeField] private GameObject _bullet;
    [SerializeField] private GameObject _player;
    [SerializeField] private GameObject _boss;
    [SerializeField] private GameObject[] _points;

    private UnityArmatureComponent _bossDB;

    private bool _istime;
    private Vector3 _speed = new Vector3(3, 0, 0);
    [SerializeField] private Sprite[] _sprites;
    private GameObject _hp;
    private bool _isInvoke = true;
    /// <summary>
    /// 生命值
    /// </summary>
    private int Hp = 5;

    private float _time = 1;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () =>
        {
            VoiceManager.Instance.PlayVoices("快速射中炸弹，避免爆炸");
        });
        InvokeRepeating("CreateBullet", 3, 2);
    }
    private void OnEnable()
    {
        _hp = transform.Find("2").gameObject;
        _bossDB = transform.GetChild(0).GetComponent<UnityArmatureComponent>();
        Hp = 5;
        _isInvoke = true;
        for (int i = 0; i < _hp.transform.childCount; i++)
        {
            _hp.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = _sprites[0];
        }
    }
    public void SetInvoke(bool b)
    {
        Debug.Log("jdk");
        _isInvoke= b;
    }
    public void DesBullet()
    {
        for (int i = 0; i < _points[0].transform.childCount; i++)
        {
            Destroy(_points[0].transform.GetChild(i).gameObject);
        }
    }
    void Update()
    {
        // _time falls by 2 per second only while _istime is set, so it goes from 1 to 0 in 0.5 s.
        // At zero the flag and the timer reset, so each CreateBullet call yields a single bomb.
        if (_istime)
        {
            _time -= Time.deltaTime *2;
        }
        if (_time <= 0)
        {
            _istime = false;
            _time = 1;

            GameObject bullet = Instantiate(_bullet);
            bullet.transform.position = _points[0].transform.position;
            // Parenting bombs under the first spawn point is what lets DesBullet find and destroy
            // all of them.
            bullet.transform.parent = _points[0].transform;
            bullet.transform.DOScale(1.5f, 5);
            // The target is the player's position at spawn time, not a moving target, and the bomb
            // is destroyed when the 5-second move completes.
            bullet.transform.DOMove(_player.transform.position, 5).onComplete = () =>
            {
                Destroy(bullet);
            };
        }

        transform.localPosition += _speed * Time.deltaTime;

        if (Mathf.Abs(transform.localPosition.x) >= 4)
        {
            _speed *= -1;
        }
    }
    private void CreateBullet()
    {
        if (_isInvoke)
        {
            _istime = true;
            _bossDB.animation.Play("LayBomb", 1);
            // OnIdle removes this listener after the first completion, so each LayBomb, played
            // once, is followed by the looping Idle.
            _bossDB.AddDBEventListener(EventObject.COMPLETE, OnIdle);
        }
    }
    private void OnIdle(string type, EventObject eventObject)
    {
        _bossDB.RemoveDBEventListener(EventObject.COMPLETE, OnIdle);
        _bossDB.animation.Play("Idle", 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Sights")
        {
            collision.GetComponent<AimedShotPlayerBullet>().Hit();
            Hp--;
            // After the decrement, Hp is the index of the life icon to swap to the second sprite;
            // the first hit turns 5 into 4 and changes child 4.
            _hp.transform.GetChild(Hp).GetComponent<SpriteRenderer>().sprite = _sprites[1];
            Singleton<AudioManager>.Instance.PlayEffect("target", false);
            _boss.transform.Find("身体").GetComponent<MeshRenderer>().material.DOFade(0.3f, 0.2f);
            _boss.transform.Find("轮").GetComponent<MeshRenderer>().material.DOFade(0.3f, 0.2f).onComplete =() => {
                _boss.transform.Find("轮").GetComponent<MeshRenderer>().material.DOFade(1, 0.2f);
                _boss.transform.Find("身体").GetComponent<MeshRenderer>().material.DOFade(1,0.2f);
            };
            if(Hp <= 0)
            {
                Singleton<AudioManager>.Instance.PlayEffect("bossdie", false);
                AimedShotManager.Instance.CreateEnemy(true);
                Destroy(gameObject);
            }
        }
    }
}
