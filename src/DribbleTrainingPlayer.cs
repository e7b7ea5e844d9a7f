/*
 * Player control for the dribbling run. Vertical mouse drags move between two lanes, and the UI's
 * jump and slide buttons call SetJumpBool and SetSlipBool. Those open short windows in which a
 * matching trigger obstacle can be passed; contact outside a window counts as a fall. When a
 * one-shot clip such as Hit ends, the armature's COMPLETE listener brings back Run. In tutorial
 * mode _course gates all input: each solid lesson obstacle pauses the run and advances
 * _courseindex, and only the matching action resumes it.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

using UnityEngine.SceneManagement;
public class DribbleTrainingPlayer : MonoBehaviour
{
    public bool Course;

    /// <summary>
    /// Input is accepted only while true; the tutorial starts it false, so nothing responds until
    /// the first lesson stop.
    /// </summary>
    private bool _course;

    /// <summary>
    /// Counts lesson stops: index 1 expects a drag up, 2 a drag down, 3 a slide and 4 a jump.
    /// </summary>
    private int _courseindex;

    private bool ismove = true;

    private Vector3 _startmouse;

    /// <summary>
    /// These are timing windows: _jumpbool is true from 0.1 s to 0.9 s after a jump starts, and
    /// _slipbool for 0.9 s after a slide starts.
    /// </summary>
    private bool _jumpbool, _slipbool;

    private bool _jumping;

    private UnityArmatureComponent _playerDB;
    void Start()
    {
        _playerDB = transform.GetChild(0).GetComponent<UnityArmatureComponent>();

        // Run is played with 0 play times and loops forever, so the clips played once, such as
        // Jump, Slide and Hit, are what reach this listener; it also clears the obstacle flag.
        _playerDB.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnRun);

        if (Course)
        {
            _course = false;
        }
        else
        {
            _course = true;
        }
    }
    private void OnRun(string type, EventObject eventObject)
    {
        DribbleTrainingManager.Instance.Obstacle(false);
        _playerDB.animation.Play("Run", 0);
    }



    void Update()
    {
        if (Time.timeScale != 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                StartMouse();
            }
            if (Input.GetMouseButton(0))
            {
                NowMouse();
            }
        }
            



    }

    /// <summary>
    /// 设置跳跃布尔
    /// </summary>
    public void SetJumpBool()
    {
        if (_course)
        {

            Singleton<AudioManager>.Instance.PlayEffect("跳跃");
            if (Course && _courseindex == 4)
            {
                DribbleTrainingManager.Instance.SetBgMove(true);
                DribbleTrainingManager.Instance.GetUi().SetTips(false);
                _course = false;
            }
            // A second tap mid-jump is ignored, and no jump starts while a lane move is running.
            if (!_jumping && ismove)
            {
                _jumping = true;
                _playerDB.animation.Play("Jump",1);
                // Rises 2 units in 0.5 s, then returns to the height saved at takeoff in 0.4 s.
                float startY = transform.position.y;
                transform.DOMoveY(transform.position.y + 2f, 0.5f).onComplete = () =>
                {
                    transform.DOMoveY(startY, 0.4f).onComplete = () => {
                        _jumping = false;
                    };
                };
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.1f, () => { 
                    _jumpbool = true;
                    SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.8f, () => {
                        _jumpbool = false;
                    });
                });
            }
        }
    }

    /// <summary>
    /// 设置滑行布尔
    /// </summary>
    public void SetSlipBool()
    {
        if (_course)
        {
            Singleton<AudioManager>.Instance.PlayEffect("滑行");
            if (Course && _courseindex == 3)
            {
                DribbleTrainingManager.Instance.SetBgMove(true);
                DribbleTrainingManager.Instance.GetUi().SetTips(false);
                _course = false;
            }
            if (!_slipbool)
            {
                _playerDB.animation.Play("Slide", 1);
                _slipbool = true;
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.3f, () => {
                   
                    SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.6f, () => {
                        _slipbool = false;
                    });
                
                });


            }
        }
    }

    /// <summary>
    /// 开始拖动 点击
    /// </summary>
    private void StartMouse()
    {
        // Records the press point in world space; NowMouse compares against it while the button
        // stays held.
        _startmouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
    }
    /// <summary>
    /// 拖动中 按住
    /// </summary>
    private void NowMouse()
    {
        // ismove blocks new drags, and jumps, until the current lane move finishes.
        if (_course && ismove)
        {
          

            Vector3 nowMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            

            // Positive deltaY means the pointer moved down. Half a world unit either way sends the
            // player to y 2 (up) or y -2.3 (down).
            float deltaY = _startmouse.y - nowMouse.y;
            if (deltaY < -0.5f)
            {
                ismove = false;
                if (Course && _courseindex == 1)
                {
                    _course = false;
                    DribbleTrainingManager.Instance.SetBgMove(true);
                }
               
                
                Singleton<AudioManager>.Instance.PlayEffect("甩动");
                transform.DOMoveY(2, 0.5f).onComplete = () =>
                {
                    ismove = true;
                };
            }
            if (deltaY > 0.5f)
            {
                ismove = false;
                if (Course && _courseindex == 2)
                {
                    _course = false;
                    DribbleTrainingManager.Instance.SetBgMove(true);
                }
              
                Singleton<AudioManager>.Instance.PlayEffect("甩动");
             
                transform.DOMoveY(-2.3f, 0.5f).onComplete = () => {
                    ismove = true;
                };

            }
        }
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
       
        // Lesson stops pause the run, reopen input, advance _courseindex and prompt the next
        // action; SetTips(2) points at the jump button and SetTips(1) at the slide button.
        if(collision.gameObject.tag == "jumpobstacle")
        {
            DribbleTrainingManager.Instance.SetBgMove(false);
            _course = true;
            _courseindex++;
            DribbleTrainingManager.Instance.GetUi().SetTips(2);

            VoiceManager.Instance.PlayVoices("点击跳跃按钮跳过栏杆");
        }
        if (collision.gameObject.tag == "slipobstacle")
        {
            DribbleTrainingManager.Instance.SetBgMove(false);
            _course = true;
            _courseindex++;
            DribbleTrainingManager.Instance.GetUi().SetTips(1);

            VoiceManager.Instance.PlayVoices("点击滑行按钮划过栏杆");
        }


        if (collision.gameObject.tag == "obstacle")
        {
            DribbleTrainingManager.Instance.SetBgMove(false);
            _course = true;
            _courseindex++;
            // The drag hint appears one unit to the right of the player.
            Vector3 pos = transform.position + new Vector3(1,0,0);
            DribbleTrainingManager.Instance.SetTips(true, pos);

            VoiceManager.Instance.PlayVoices("上下拖动避开障碍物");
        }

    }

    /// <summary>
    /// Checked every frame while overlapping, so the matching window has to cover the whole
    /// overlap. On the first frame without it, a fall is counted and the obstacle is destroyed, so
    /// it counts only once.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "jumpobstacle")
        {
            if (!_jumpbool)
            {
                Singleton<AudioManager>.Instance.PlayEffect("摔倒");
                VoiceManager.Instance.PlayVoices("哎呀(摔倒)");
                Debug.Log("撞到了低障碍物");
                DribbleTrainingManager.Instance.Obstacle(true);
                _playerDB.animation.Play("Hit",1);
                Destroy(collision.gameObject);
            }
        }

        if (collision.tag == "slipobstacle")
        {
            if (!_slipbool)
            {
                Singleton<AudioManager>.Instance.PlayEffect("摔倒");
                VoiceManager.Instance.PlayVoices("哎呀(摔倒)");
                Debug.Log("撞到了高障碍物");
                DribbleTrainingManager.Instance.Obstacle(true);
                _playerDB.animation.Play("JumpHit",1);
                Destroy(collision.gameObject);
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "end")
        {

            DribbleTrainingManager.Instance.SetBgMove(false);
            // Runs the player to x 7 over two seconds. The tutorial then reloads the
            // DribbleTraining scene; the main run plays the finish sequence.
            transform.DOMoveX(7, 2).onComplete = ()=> {
                if (Course)
                {
                    Singleton<AudioManager>.Instance.PlayEffect("闪亮4");
                    SceneManager.LoadScene("DribbleTraining");
                }
                else
                {
                    Singleton<AudioManager>.Instance.PlayEffect("胜利");
                    DribbleTrainingManager.Instance.ReachTheFinishLine();
                }
            };
         


        }

        // Plain obstacles knock the player down on first contact; no jump or slide window is
        // checked.
        if (collision.tag == "obstacle")
        {
            Singleton<AudioManager>.Instance.PlayEffect("摔倒");
            VoiceManager.Instance.PlayVoices("哎呀(摔倒)");
            Debug.Log("撞到了");
            DribbleTrainingManager.Instance.Obstacle(true);
            _playerDB.animation.Play("Hit",1);
            Destroy(collision.gameObject);

        }
    }
}
