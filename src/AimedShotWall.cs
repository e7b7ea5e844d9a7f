/*
 * Models a board that can cover a target. When an "Enemy" touches it, by trigger or solid contact,
 * the board takes the "Enemy" tag and disables that object's circle collider. Only a ball striking
 * the board then counts. Such a hit bounces the ball and plays the target sound. It also spawns a
 * +1 marker, adds to UIObjectMask's normal progress, requests a new enemy and hides the covered
 * enemy's HP UI.
 */
using UnityEngine;
using DG.Tweening;

public class AimedShotWall : MonoBehaviour
{
    // Start is called before the first frame update
    [SerializeField]
    private GameObject _plusone;
    [SerializeField]
    private Sprite[] _sprites;
    private SpriteRenderer _sprite;
    private GameObject _enemy;
    /// <summary>
    /// True while the board covers an enemy; OnEnable clears it.
    /// </summary>
    private bool _isSights;

    void Start()
    {

    }
    private void OnEnable()
    {
        _isSights = false;
        gameObject.tag = "Wall";
    }
    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag== "Enemy")
        {
            // The retag also lets AimedShotSights' "Enemy" check lock onto the board.
            gameObject.tag = "Enemy";
            _isSights = true;
            _enemy = collision.gameObject;
            _enemy.transform.GetComponent<CircleCollider2D>().enabled = false;
        }
        if (collision.tag == "Sights")
        {
            if (_isSights)
            {
                // Sorting order 50 draws the bouncing ball in front.
                collision.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().sortingOrder = 50;
                collision.GetComponent<AimedShotPlayerBullet>().Hit();
                Debug.Log("踢中标靶声音");
                Singleton<AudioManager>.Instance.PlayEffect("target", false);

                // Tag and flag revert before a new enemy is requested, so the next one can claim
                // the board again.
                gameObject.tag = "Wall";
                GameObject plus = Instantiate(_plusone);
                plus.transform.position = transform.position + new Vector3(0.5f, 0.5f, 0);
                _isSights = false;
                UIObjectMask.Instance.AddNormalProgress();
                AimedShotManager.Instance.CreateEnemy(true);
                if (_enemy != null)
                {
                    _enemy.GetComponent<AimedShotEnemy>().DesUIHp();
                }

            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag== "Enemy")
        {
            // After a solid contact the box becomes a trigger, so later balls reach
            // OnTriggerEnter2D.
            GetComponent<BoxCollider2D>().isTrigger = true;
            gameObject.tag = "Enemy";
            _isSights = true;
            _enemy = collision.gameObject;
            _enemy.transform.GetComponent<CircleCollider2D>().enabled = false;
        }

    }
}
