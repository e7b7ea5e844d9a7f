/*
 * Moves the aiming reticle while the button is held off UI. It follows the pointer's x and climbs
 * to about y = 4. It climbs at half speed and shows a locked sprite while inside an "Enemy"
 * trigger. On release off UI it launches a ball at its current position, then fades and destroys
 * itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class AimedShotSights : MonoBehaviour
{
    /// <summary>
    /// Climb rate per second; 6 normally, 3 while over an "Enemy".
    /// </summary>
    private float _sightsspeed = 6;
    [SerializeField]
    private GameObject _weapons;
    private Vector3 _targctStarPos;
    private float _rotationspeed = 0;

    [SerializeField]
    private Sprite[] _sprite;
    // Start is called before the first frame update
    void Start()
    {
        _targctStarPos = this.transform.position;
    }
    private bool CheckIsClickUIObj()
    {
        return EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1); //当前鼠标是否停留在UI上
    }
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0)
        {

            if ((Input.GetMouseButton(0) && !CheckIsClickUIObj()))
            {
                Vector2 tarPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 startPos = transform.position;

                // Beyond |x| 8.5 the reticle keeps its last x instead of following the pointer.
                if (Mathf.Abs(tarPos.x) < 8.5)
                {
                    startPos.x = tarPos.x;
                }
                // The test comes before the step, so y can overshoot by one frame: 3.95 + 6 ×
                // 0.016 ≈ 4.05.
                if (startPos.y <= 4)
                {
                    startPos.y += _sightsspeed * Time.deltaTime;
                }
                transform.position = startPos;
            }
            if (Input.GetMouseButtonUp(0) && !CheckIsClickUIObj())
            {
                // The ball aims at the reticle's position now, before the fade and destroy.
                CreateWeapons();
                GetComponent<CircleCollider2D>().enabled = true;
                GetComponent<SpriteRenderer>().DOFade(0.8f, 0.1f).onComplete = () =>
                {
                    Destroy(gameObject);
                };
            }
        }
    }
    private void CreateWeapons()
    {
        Debug.Log("球踢出去声音");
        GameObject weapons = Instantiate(_weapons);
        weapons.transform.position = AimedShotManager.Instance.PlayerPoint();
        // Called right after Instantiate so pointB is set before the bullet's Start computes the
        // flight.
        weapons.GetComponent<AimedShotPlayerBullet>().SetTarget(true, this.transform.position);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            _sightsspeed = 3;
            Singleton<AudioManager>.Instance.PlayEffect("lock",false);
            // The second sprite marks a lock; OnTriggerExit2D restores the first.
            this.GetComponent<SpriteRenderer>().sprite = _sprite[1];
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            _sightsspeed = 6;
            this.GetComponent<SpriteRenderer>().sprite = _sprite[0];
        }
    }
}
