/*
 * Makes a target that takes three ball hits. OnEnable resets its health icons and restarts the
 * looping tip tween. Each hit bounces the ball, refills the countdown bar, empties one icon and
 * flashes the armature. On the last hit it plays Hit and clears the enemies in the grandparent's
 * slots. From the fifth slot it fades out, resets, deactivates itself and asks AimedShotManager
 * for a new enemy.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class AimedShotTanker : MonoBehaviour
{
    int Hp = 3;
    private GameObject _parent;
    private Vector3 _self;
    [SerializeField] private Sprite[] _sprites;
    [SerializeField] private GameObject _tips;
    private UnityArmatureComponent _DB;
    private void Awake()
    {
        // The grandparent holds the enemy slots cleared on defeat; _self restores the position
        // afterwards.
        _parent = transform.parent.parent.gameObject;
        _self = transform.localPosition;
        _DB = transform.GetChild(4).GetComponent<UnityArmatureComponent>();
    }
    private void OnEnable()
    {
        _DB.animation.Play("Idle", 0);
        Hp = 3;
        // All children except the last two are health icons, reset to the full sprite.
        for (int i = 0; i < transform.childCount - 2; i++)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = _sprites[0];
        }
        // Loops forever: each leg's onComplete starts the next, 0.5 s per leg. The loop of an
        // earlier enable is killed first.
        _tips.transform.DOKill();
        TipsMove();
    }
    void TipsMove()
    {
        _tips.transform.DOLocalMoveX(2f, 0.5f).onComplete = () =>
        {
            _tips.transform.DOLocalMoveX(2.2f, 0.5f).onComplete = () =>
            {
                TipsMove();
            };
        };
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Hp > 0 ignores balls that arrive after defeat.
        if (collision.tag == "Sights" && Hp > 0)
        {
            collision.GetComponent<AimedShotPlayerBullet>().Hit();
            Singleton<AudioManager>.Instance.PlayEffect("boss",false);
            AimedShotNormalProgress.Instance.SetProgress();
            Hp--;
            // Icons empty from the highest index down: Hp 3→2 marks child 2, then 1, then 0.
            transform.GetChild(Hp).GetComponent<SpriteRenderer>().sprite = _sprites[1];
            _DB.transform.GetChild(0).GetComponent<MeshRenderer>().material.DOFade(0.3f, 0.2f).onComplete = () =>
            {
                _DB.transform.GetChild(0).GetComponent<MeshRenderer>().material.DOFade(1, 0.2f);
            };
            if (Hp <= 0)
            {
                _DB.animation.Play("Hit", 1);
                // Visits every slot but the parent's last child. Slots holding a child have its
                // AimedShotEnemy hidden and removed.
                for (int i = 0; i < _parent.transform.childCount - 1; i++)
                {
                    if (_parent.transform.GetChild(i).childCount>0)
                    {
                        _parent.transform.GetChild(i).GetChild(0).GetComponent<AimedShotEnemy>().DesUIHp();
                        _parent.transform.GetChild(i).GetChild(0).GetComponent<AimedShotEnemy>().DesSelf();
                    }
                    Debug.Log(i);
                    // The fade starts only for indices 4 and up, so the parent needs at least six
                    // children for the reset to run.
                    if (i >= 4)
                    {
                        GetComponent<SpriteRenderer>().DOFade(0.2f, 0.5f).onComplete = (() =>
                        {
                            for (int j = 0; j < transform.childCount - 2; j++)
                            {
                                transform.GetChild(j).GetComponent<SpriteRenderer>().sprite = _sprites[0];
                            }
                            transform.localPosition = _self;
                            // Deactivation leaves Hp, icons and the tip tween for OnEnable to
                            // reset on the next activation.
                            this.gameObject.SetActive(false);
                            GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
                            AimedShotManager.Instance.CreateEnemy(true);
                        });

                    }

                }
            }
        }
    }
    private void OnDestroy()
    {
    }
}
