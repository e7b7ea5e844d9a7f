/*
 * Flies a ball from a fixed kick point to a target on a sideways-curved path, then settles it.
 * SetTarget must run right after Instantiate, before Start, because Start derives the flight from
 * pointB. FixedUpdate moves the ball until it reaches the target. It then shakes the camera,
 * spawns dust, enables the collider and waits 0.2 s. Hit, called by whatever the ball strikes,
 * makes it bounce physically and marks a hit. Without a hit, the ball plays the miss sound and
 * fades out sooner.
 */
using UnityEngine;
using DG.Tweening;

public class AimedShotPlayerBullet : MonoBehaviour
{
    [SerializeField] private GameObject _fenchen;
    private Vector3 _targetPos;
    private bool _isMove;
    public float ShotSpeed=10;
    private DragonBones.UnityArmatureComponent _bulletDB;
    bool _isDes = true;
    /// <summary>
    /// Sideways acceleration; its sign is flipped in SetTarget for targets right of x = 0.
    /// </summary>
    public float g = -10; // deg/pixels^2   重力常量
    float time; // 物体运动时间   
    public Vector3 pointA;  // 起始位置
    public Vector3 pointB;  // 终点位置
    Vector3 speed;
    Vector3 Gravity;        // 重力
    Vector3 currentAngle;   // 当前角度
    float dTime;

    /// <summary>
    /// Stays true unless Hit runs; after landing it chooses between the miss and hit endings.
    /// </summary>
    bool _isaudio = true;
    public void SetTarget(bool isb, Vector3 targetPos)
    {
        _bulletDB = transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
        _isMove = isb;
        pointA = new Vector3(0, -5, 0);
        pointB = targetPos;
        if (targetPos.x>0)
        {
            g *= -1;
        }
        else
        {
            g *= 1;
        }
        if (targetPos.y<1)
        {
            // Targets below y = 1 fly slower, which makes the flight time longer.
            ShotSpeed = 6;
        }
    }

    public void Hit()
    {
        Camera.main.DOOrthoSize(4.5f, 0.1f).onComplete = () => {
            Camera.main.DOOrthoSize(5, 0.1f);
        };
        // Untagging stops other triggers that look for "Sights" from handling this ball again.
        transform.tag = "Untagged";
        _isaudio = false;
        GetComponent<CircleCollider2D>().isTrigger = false;
        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Integer Random.Range excludes the max: x is -2..2 and y is 3..6.
        GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-2, 3), Random.Range(3, 7));
    }

    public void SetIsMove(bool isb)
    {
        _isMove = isb;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Example: pointA (0,-5,0), target (3,-1,0), ShotSpeed 6 gives distance 5 and time ≈ 0.833
        // s. With g flipped to 10, speed ≈ (3.6 - 4.17, 4.8, 0) = (-0.57, 4.8, 0).
        time = Vector3.Distance(pointA, pointB) / ShotSpeed;
        transform.position = pointA;
        speed = new Vector3((pointB.x - pointA.x) / time-0.5f * g * time, (pointB.y - pointA.y) / time, (pointB.z - pointA.z) / time);
        Gravity = Vector3.zero;
    }
    private void FixedUpdate()
    {
        if (_isMove)
        {
            // Sideways velocity grows with elapsed fixed time, bending the path. The factor 5
            // scales both this and the step below.
            Gravity.x = g * (dTime += Time.fixedDeltaTime) * 5;
            transform.position += (speed + Gravity) * Time.fixedDeltaTime * 5;
            if (transform.position.y > 0)
            {
                if (transform.localScale.x>0.5f)
                {
                    // Each fixed step above y = 0 divides the scale by y + 1, e.g. halving it at y
                    // = 1, until x scale is 0.5 or less.
                    transform.localScale = transform.localScale / (transform.position.y + 1);
                }
            }
        }
        float tmpDistance = Vector3.Distance(pointB, transform.position);
        // Runs even when not moving; _isDes limits the landing effects to once.
        if (tmpDistance < 0.1f || transform.position.y> pointB.y- 0.4f)
        {
            if (_isDes)
            {
                Camera.main.DOShakePosition(0.1f,0.2f,10).onComplete = () => {
                    Camera.main.transform.position = new Vector3(0, 0, -10);
                };
                GameObject fen = Instantiate(_fenchen);
                fen.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                fen.transform.position = transform.position;
                _isDes = false;
                _isMove = false;
                // With the collider on, triggers at the landing point can call Hit before the 0.2
                // s check reads _isaudio.
                GetComponent<CircleCollider2D>().enabled = true;
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.2f, () => {
                    if (_isaudio)
                    {
                        Singleton<AudioManager>.Instance.PlayEffect("miss", false);
                        _bulletDB.transform.Find("足球").GetComponent<MeshRenderer>().material.DOFade(0.2f, 0.1f).onComplete = () =>
                        {
                            Destroy(gameObject);
                        };
                    }
                    else
                    {
                        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
                            // A hit ball may be destroyed during the extra second, so the armature
                            // is checked first.
                            if (_bulletDB!=null)
                            {
                                _bulletDB.transform.Find("足球").GetComponent<MeshRenderer>().material.DOFade(0.2f, 0.3f).onComplete = () =>
                                {
                                    Destroy(gameObject);
                                };
                            }
                        });                       
                    }

                });
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
