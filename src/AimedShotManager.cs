/*
 * Runs a target-shooting mini game whose levels are indexed 0 to 9, saving the reached level in
 * PlayerPrefs unless LevelBool is set. Start restores the level and wires the pause, retry, next
 * and exit buttons. AgainLevel and the next button rebuild a level and call CreateEnemy, which
 * counts its calls, ends the level when the count reaches _remainder, and otherwise asks Enemy to
 * slide a new target into a free slot. OverLevel handles a lost attempt: it either offers a
 * continue by video or clears the targets and shows the retry panel. The panels share _isPauseBtn,
 * _isPauseClosed and Time.timeScale, and the paths that close the pause panel reset them together.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AimedShotManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened manager.
    /// </summary>
    public static AimedShotManager Instance;

    /// <summary>
    /// When true, play always starts at level 0, nothing is saved to PlayerPrefs, the retry and
    /// next buttons slide to the centre, and the next button after index 3 sends the comic message
    /// instead.
    /// </summary>
    public bool LevelBool;

    [SerializeField] GameObject _enemy, _player;

    /// <summary>
    /// One object per level. Random slot picks skip a level's last child, and every level also has
    /// a child named 物体 whose children are re-enabled on each start.
    /// </summary>
    [SerializeField] GameObject[] _Levels;

    [SerializeField] GameObject _Tips;

    [SerializeField] ParticleSystem _Ps;

    [SerializeField] Text _text, _LevelUI;

    /// <summary>
    /// _levelindex is the 0-based current level, shown as _levelindex + 1; _levelNum counts
    /// CreateEnemy calls in this level; _enemycount counts targets Enemy actually placed.
    /// </summary>
    int _levelindex, _levelNum, _levelX, _enemycount;

    /// <summary>
    /// _remainder is the CreateEnemy count that ends a level: 7 at index 0, rising by one every two
    /// levels to 11 at index 9.
    /// </summary>
    int _remainder = 7, _remaindermax = 15;

    [SerializeField] GameObject _mask;

    [SerializeField] Button[] _nextLevelbtn;

    [SerializeField] GameObject _nextUi;

    [SerializeField] Button[] _againLevelbtn;

    [SerializeField] GameObject _againUi;

    [SerializeField] Button[] _pauseBtn;

    [SerializeField] GameObject _pauseUI;

    [SerializeField] ParticleSystem _texiao;

    ParticleSystem _teXiao;

    [SerializeField] GameObject _normalProgress;

    [SerializeField] GameObject _BG;
    
    [SerializeField] Sprite[] _sprites;

    int _spriteindex;
    
    
    
    // 可以继续游戏否 
    public bool _watchVideoContinue;

    int _failCount;
    
    /// <summary>
    /// _isoverLevel lets the failure cleanup run once until AgainLevel rearms it; _canOverLevel is
    /// the one-second lockout in OverLevel.
    /// </summary>
    bool _isoverLevel = true, _isPauseBtn = true, _isPauseClosed = true, _canOverLevel = true;

    bool _enemybool;
    
    static Action gm;

    private void Awake()
    {
        Instance = this;
    }



    /// <summary>
    /// Jumps straight to level x. It clears the current targets through OverLevel with isPause set,
    /// wipes the progress bar's children, hides the levels' siblings except the parent's last
    /// child, loads _remainder for x and rebuilds through AgainLevel, then closes the pause panel.
    /// Within a second of an earlier OverLevel call the clearing step does nothing.
    /// </summary>
    public void Button(int x)
    {
        OverLevel(true);
        
        for (int a = 0; a < _normalProgress.transform.childCount; a++)
        {
            Destroy(_normalProgress.transform.GetChild(a).gameObject);
        }

        for (int a = 0; a < _Levels[0].transform.parent.childCount - 1; a++)
        {
            _Levels[0].transform.parent.GetChild(a).gameObject.SetActive(false);
        }

        _levelindex = x;

        // Same table as in Start, _remainder = 7 + index / 2: index 5 gives 9. Any other index
        // keeps the old value.
        switch (_levelindex)
        {
            case 0:
                _remainder = 7;
                break;
            case 1:
                _remainder = 7;
                break;
            case 2:
                _remainder = 8;
                break;
            case 3:
                _remainder = 8;
                break;
            case 4:
                _remainder = 9;
                break;
            case 5:
                _remainder = 9;
                break;
            case 6:
                _remainder = 10;
                break;
            case 7:
                _remainder = 10;
                break;
            case 8:
                _remainder = 11;
                break;
            case 9:
                _remainder = 11;
                break;
            default:
                break;
        } 

        _Levels[_levelindex].SetActive(true);
        AgainLevel();

        _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
        _isPauseBtn = false;
        _isPauseClosed = true;
        Time.timeScale = 1;
        // _isPauseBtn stays false until the slide ends, so pause clicks during the tween are
        // ignored.
        _pauseUI.transform.DOLocalMoveY(800, .2f);
        _pauseBtn[1].transform.DOLocalMoveX(1376, .2f).SetEase(Ease.InBack);
        _pauseBtn[2].transform.DOLocalMoveX(-1420, .2f).SetEase(Ease.InBack).onComplete = () => {
            _isPauseBtn = true;
            _pauseUI.transform.parent.gameObject.SetActive(false);
        };
    }

    void Start()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () => { VoiceManager.Instance.PlayVoices("长按屏幕射击标靶");});
        
        // The 10 saved after the final level is clamped to 9 here; the saved AimedShot_remainder
        // is never read, the table below recomputes it.
        _levelindex = PlayerPrefs.GetInt("AimedShot_leveindex");

        if (_levelindex > 9)
            _levelindex = 9;

        switch (_levelindex)
        {
            case 0:
                _remainder = 7;
                break;
            case 1:
                _remainder = 7;
                break;
            case 2:
                _remainder = 8;
                break;
            case 3:
                _remainder = 8;
                break;
            case 4:
                _remainder = 9;
                break;
            case 5:
                _remainder = 9;
                break;
            case 6:
                _remainder = 10;
                break;
            case 7:
                _remainder = 10;
                break;
            case 8:
                _remainder = 11;
                break;
            case 9:
                _remainder = 11;
                break;
            default:
                break;
        }

        if (LevelBool)
        {
            VoiceManager.Instance.PlayVoices("考验反应速度的射门训练");
            _levelindex = 0;
            _remainder = 7;
        }
        else
        {
            // Negative saved values fall back to level 0.
            if (_levelindex <= 0)
            {
                _levelindex = 0;
                _remainder = 7;
            }
        }

        
        _Levels[_levelindex].SetActive(true);

        _LevelUI.text = (_levelindex + 1).ToString();

        _player.transform.DOMoveX(0, 1);

        // Level 0 waits on the tips panel instead of spawning; levels 1 to 8 spawn their first
        // target and enable aiming; level 9 only enables aiming and spawns no target here.
        if (_levelindex == 0)
        {
            _Tips.SetActive(true);
        }
        else
        {
            if (_levelindex != 9)
            {
                CreateEnemy(true);
                _player.GetComponent<AimedShotPlayer>().SetMouse(true);
            }

            if (_levelindex == 9)
                _player.GetComponent<AimedShotPlayer>().SetMouse(true);
        }

        // Pause toggle: one click slides the panel in and freezes time, the next unfreezes time
        // and slides it out.
        _pauseBtn[0].onClick.AddListener(() => {

            Debug.Log("点击暂停");
            Singleton<AudioManager>.Instance.PlayEffect("openChest", false);

            // _isPauseBtn blocks clicks while a panel tween is running. _isPauseClosed says whether
            // the click opens the panel or closes it.
            if (_isPauseBtn)
            {
                _isPauseBtn = false;
                if (_isPauseClosed)
                {
                    _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(true);
                    _pauseUI.transform.parent.gameObject.SetActive(true);
                    _isPauseClosed = !_isPauseClosed;
                    _pauseUI.transform.DOLocalMoveY(255, .1f);
                    _pauseBtn[1].transform.DOLocalMoveX(133, .1f).SetEase(Ease.InBack);
                    _pauseBtn[2].transform.DOLocalMoveX(-133, .1f).SetEase(Ease.InBack).onComplete = () => {
                        _isPauseBtn = true;
                        // Time stops only after the slide ends, because DOTween runs on scaled
                        // time by default and a frozen clock would stall this tween.
                        Time.timeScale = 0;
                    };
                }
                else
                {
                    _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
                    _isPauseBtn = false;
                    _isPauseClosed = !_isPauseClosed;
                    // Time resumes before the closing tweens start, for the same reason.
                    Time.timeScale = 1;
                    _pauseUI.transform.DOLocalMoveY(800, .2f);
                    _pauseBtn[1].transform.DOLocalMoveX(1376, .2f).SetEase(Ease.InBack);
                    _pauseBtn[2].transform.DOLocalMoveX(-1420, .2f).SetEase(Ease.InBack).onComplete = () => {
                        _isPauseBtn = true;
                        _pauseUI.transform.parent.gameObject.SetActive(false);
                    };
                }
            }
        });

        // Restart from the pause panel: clears the boss's bullets on level 9, runs the failure
        // cleanup with isPause set, then rebuilds the level with AgainLevel.
        _pauseBtn[1].onClick.AddListener(() => {
            
            if (_levelindex == 9)
                AimedShotBoss.Instance.DesBullet();

            Singleton<AudioManager>.Instance.PlayEffect("openChest", false);

            _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
            Debug.Log("点击重来");

            OverLevel(true);
            AgainLevel();


            Time.timeScale = 1;
            _isPauseClosed = true;
            _pauseUI.transform.DOLocalMoveY(800, .2f);
            _pauseBtn[1].transform.DOLocalMoveX(1376, .2f).SetEase(Ease.InBack);
            _pauseBtn[2].transform.DOLocalMoveX(-1420, .2f).SetEase(Ease.InBack).onComplete = () => {
                _pauseUI.transform.parent.gameObject.SetActive(false);
            };


        
        });

        // The second button of the retry, next and pause sets all return to level selection; the
        // pause one first restores time.
        _againLevelbtn[1].onClick.AddListener(() => {
            Return();
        });

        _nextLevelbtn[1].onClick.AddListener(() => {
            Return();
        });

        _pauseBtn[2].onClick.AddListener(() => {
            Time.timeScale = 1;
            Return();
        });



        // Next-level button. CreateEnemy has already advanced _levelindex, so the checks below
        // concern the level about to start.
        _nextLevelbtn[0].onClick.AddListener(() => {

            // In LevelBool mode, finishing level 3 ends with the comic instead of going on.
            if (_levelindex == 3 && LevelBool)
            {
                PlayerPrefs.SetInt("Footballindex", PlayerPrefs.GetInt("Footballindex") + 1);

                MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", new MessageEntity(null, new object[] {"小漫画_画面4"}));
                return;
            }

            _failCount = 0;

            // Entering the last level shows 1 on the counter instead of a fraction.
            if (_levelindex == 9)
                _text.text = "1";

            // Index 10 means level 9 was just beaten: saved progress goes back to level 0 with
            // remainder 7 and the scene reloads.
            if (_levelindex == 10)
            {
                PlayerPrefs.SetInt("AimedShot_leveindex", 0);
                PlayerPrefs.SetInt("AimedShot_remainder", 7);
                SceneManager.LoadSceneAsync("AimedShot 1");
                return;
            }

            Singleton<AudioManager>.Instance.PlayEffect("openChest", false);
            Debug.Log("点击继续");
            _nextUi.transform.DOLocalMoveY(400, .2f);
            _nextLevelbtn[0].transform.DOLocalMoveX(800, .2f).SetEase(Ease.InBack);
            _nextLevelbtn[1].transform.DOLocalMoveX(-800, .2f).SetEase(Ease.InBack);

            _levelNum = 0;

            _player.GetComponent<AimedShotPlayer>().SetMouse(true);

            _LevelUI.text = (_levelindex + 1).ToString();
            _mask.SetActive(false);
            _nextLevelbtn[0].transform.parent.gameObject.SetActive(false);
            _Levels[_levelindex].SetActive(true);

            // Every child of 物体 is switched on so the level starts with all of them active.
            var objects = _Levels[_levelindex].transform.Find("物体").gameObject;

            for (int a = 0; a < objects.transform.childCount; a++)
            {
                objects.transform.GetChild(a).gameObject.SetActive(true);
            }

            // Index 7 with remainder 10 is the tanker stage: _levelNum starts at 3, the counter
            // reads 0, and five targets are placed with their colliders left disabled.
            if (_remainder == 10 && _levelindex == 7)
            {
                _levelNum = 3;
                _text.text = "0";
                AimedShotNormalProgress.Instance.SetProgress();
                AimedShotNormalProgress.Instance.SetSpeedLevel(true);
                var tanker = objects.transform.Find("油罐车").gameObject;
                tanker.SetActive(true);
                for (int a = 0; a < tanker.transform.childCount; a++)
                {
                    Debug.Log(tanker.transform.GetChild(a));
                    tanker.transform.GetChild(a).gameObject.SetActive(true);
                }
                tanker.transform.DOLocalMoveX(0, 1f);
                
                
                for (int a = 0; a < 5; a++)
                    Enemy(a, false);
            }

            else if (_levelindex <= 8)
            {
                CreateEnemy(true);
                AimedShotNormalProgress.Instance.SetSpeedLevel(true);
            }
        });

        // Resetting _failCount lets the next failure offer the video continue again.
        _againLevelbtn[0].onClick.AddListener(() => {
            _failCount = 0;
            AgainLevel();
            Debug.Log("点击重来");
        });

        // Both listeners are removed in OnDestroy.
        MessageCenter.AddMsgListener("WVContinueAimedShot", WVContinueAimedShot);
        MessageCenter.AddMsgListener("WVExitAimedShot", WVExitAimedShot);
    }

    void Return()
    {
        Debug.Log("返回");
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("关卡选择");
    }
    /// <summary>
    /// Continue-after-video handler: calls SetBoss, which only acts on level 9, then lets
    /// UIObjectMask resume play.
    /// </summary>
    void WVContinueAimedShot(MessageEntity msgEntity)
    {
        SetBoss();
        UIObjectMask.Instance.ContinueAimedShot();
    }

    /// <summary>
    /// Declined-video handler: OverLevel without isPause raises _failCount from 1 to 2 and takes
    /// the failure path, unless another OverLevel ran less than a second earlier.
    /// </summary>
    void WVExitAimedShot(MessageEntity msgEntity)
    { 
         OverLevel();
    }

    void OnDestroy()
    {
        

        MessageCenter.RemoveMsgListener("WVExitAimedShot", WVExitAimedShot);
        
        MessageCenter.RemoveMsgListener("WVContinueAimedShot", WVContinueAimedShot);
    }

    public Vector3 PlayerPoint()
    {
        return _player.transform.position;
    }

    /// <summary>
    /// Ends the current attempt. isPause marks a restart from a menu rather than a real failure: it
    /// adds nothing to _failCount while continuing is allowed and never opens the continue panel.
    /// </summary>
    public void OverLevel(bool isPause = false)
    {
        // The _canOverLevel flag blocks a second failure within one second, so a repeat call can't
        // double-count or show the panels twice.
        if (_canOverLevel)
        {
            _canOverLevel = false;
            // The lockout is lifted by a timer, not by the end of the handling below.
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
                _canOverLevel = true;
            });

            // _failCount reaches exactly 1 only when continuing by video is allowed and
            // this is not a pause-retry. The first failure then offers the continue panel. Any
            // later failure, or one without the video option, goes to the failure path.
            if (_watchVideoContinue)
            {
                // Example: with continuing allowed, a first real failure takes _failCount from 0
                // to 1 and opens the continue panel, and a second makes 2; with it not allowed,
                // one failure already makes 2.
                if (!isPause)
                    _failCount++;
            }
            else
                _failCount += 2;

            if (_failCount == 1 && !isPause)
            {
                UIObjectMask.Instance.AddMaxNormalProgress(false);
                WatchVideoContinue.Instance.SetContinueUI(0, true);
            }
            else
            {
                // Sound and ad run on every pass through this branch, but the target cleanup only
                // while _isoverLevel is set.
                Debug.Log("---------------------射击小游戏失败加广告----------------------");
                Singleton<AudioManager>.Instance.PlayEffect("失败", false);
                Singleton<UI_ShowAd>.Instance.LoadNShow(false);

                if (_isoverLevel)
                {
                    _isoverLevel = false;

                    // Removes the single target under each slot, calling DesUIHp on it before
                    // destroying it; the level's last child is skipped.
                    for (int a = 0; a < _Levels[_levelindex].transform.childCount - 1; a++)
                    {
                        var slot = _Levels[_levelindex].transform.GetChild(a).gameObject;
                        if (slot.transform.childCount > 0)
                        {
                            slot.transform.GetChild(0).GetComponent<AimedShotEnemy>().DesUIHp();
                            Destroy(slot.transform.GetChild(0).gameObject);
                        }
                    }

                    // Above the tutorial, the counters reset, the level hides behind the mask with
                    // the retry panel shown, and the pause panel is force-closed with time
                    // restored so its tweens can run.
                    if (_levelindex > 0)
                    {
                        _levelNum = 0;
                        _remaindermax -= 2;
                        _enemycount = 0;
                        _Levels[_levelindex].SetActive(false);
                        _levelX -= 20;
                        _mask.SetActive(true);

                        _againLevelbtn[0].transform.parent.gameObject.SetActive(true);
                        _againUi.transform.DOLocalMoveY(255, .2f);

                        if (LevelBool)
                            _againLevelbtn[0].transform.DOLocalMoveX(0, .2f).SetEase(Ease.InBack);
                        else
                            _againLevelbtn[0].transform.DOLocalMoveX(133, .2f).SetEase(Ease.InBack);
                        _againLevelbtn[1].transform.DOLocalMoveX(-133, .2f).SetEase(Ease.InBack);

                        _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
                        _isPauseBtn = false;
                        _isPauseClosed = true;
                        Time.timeScale = 1;
                        _pauseUI.transform.DOLocalMoveY(800, .2f);
                        _pauseBtn[1].transform.DOLocalMoveX(1376, .2f).SetEase(Ease.InBack);
                        _pauseBtn[2].transform.DOLocalMoveX(-1420, .2f).SetEase(Ease.InBack).onComplete = () => {
                            _isPauseBtn = true;
                            _pauseUI.transform.parent.gameObject.SetActive(false);
                        };
                        // Removes the 瞄准镜 1(Clone) object if one exists.
                        if (GameObject.Find("瞄准镜 1(Clone)") != null)
                            Destroy(GameObject.Find("瞄准镜 1(Clone)"));
                        for (int a = 0; a < _normalProgress.transform.childCount; a++)
                        {
                            Destroy(_normalProgress.transform.GetChild(a).gameObject);
                        }

                    }
                    else
                    {
                        // The tutorial restarts in place without AgainLevel, so _isoverLevel is
                        // rearmed here, the counters reset and the tips panel shows again.
                        _isoverLevel = true;
                        _levelNum = 0;
                        _enemycount = 0;
                        _Tips.SetActive(true);
                        // No timer bar exists before the tutorial's first target.
                        if (AimedShotNormalProgress.Instance != null)
                        {
                            AimedShotNormalProgress.Instance.SetSpeedLevel(false);
                            AimedShotNormalProgress.Instance.SetSpeed(false);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Called for each new target step. The counter shows one less than _levelNum over _remainder -
    /// 1: with remainder 7 the first call shows 0/6 and the seventh shows 6/6 and ends the level.
    /// </summary>
    public void CreateEnemy(bool isb)
    {
        _levelNum++;
        _text.text = (_levelNum - 1).ToString() + "/" + (_remainder - 1).ToString();
        Debug.Log(_levelNum + " " + _remainder + " " + _levelindex + " " + _enemycount);

        _text.transform.DOPunchScale(new Vector3(1, 1, 0), .5f, 10, 1).onComplete = () => {
            DOTween.Init();
            _text.transform.DOScale(1, .2f);
        };

        // && binds tighter than ||, so levels 0 to 8 end when _levelNum reaches a multiple of
        // _remainder, while level 9 ends on any call.
        if (_levelNum % _remainder == 0 && _levelindex <= 8 || _levelindex == 9)
        {
            _Levels[_levelindex].SetActive(false);
            _levelNum = 0;
            _enemycount = 0;
            // Progress is saved at once, so a restarted scene resumes from the next level.
            _levelindex++;
            if (!LevelBool)
                PlayerPrefs.SetInt("AimedShot_leveindex", _levelindex);
            // Even new indices raise _remainder: finishing index 1 moves to index 2 and 7 becomes
            // 8, matching the table in Start.
            if (_levelindex % 2 == 0 && _levelindex != 0)
            {
                _remainder++;
                if (!LevelBool)
                    PlayerPrefs.SetInt("AimedShot_remainder", _remainder);
            }
            _levelX += 20;

            if (_levelindex <= 9)
            {
                AimedShotNormalProgress.Instance.SetSpeedLevel(false);
            }

            Singleton<AudioManager>.Instance.PlayEffect("通关", false);
            Singleton<AudioManager>.Instance.PlayEffect("闪亮3", false);
            MessageCenter.DispatchMessage("ShowGameOverEffect", null);
            _player.GetComponent<AimedShotPlayer>().SetMouse(false);

            // The next panel appears three seconds later and force-closes the pause panel with
            // time restored.
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3, () => {
                if (!LevelBool)
                    Debug.Log("---------------------射击小游戏成功加广告----------------------");
                _mask.SetActive(true);
                _nextLevelbtn[0].transform.parent.gameObject.SetActive(true);
                _nextUi.transform.DOLocalMoveY(200, .2f);
                if (LevelBool)
                    _nextLevelbtn[0].transform.DOLocalMoveX(0, .2f).SetEase(Ease.InBack);
                else
                    _nextLevelbtn[0].transform.DOLocalMoveX(133, .2f).SetEase(Ease.InBack);
                _nextLevelbtn[1].transform.DOLocalMoveX(-133, .2f).SetEase(Ease.InBack);

                _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
                _isPauseBtn = false;
                _isPauseClosed = true;
                Time.timeScale = 1;
                _pauseUI.transform.DOLocalMoveY(800, .2f);
                _pauseBtn[1].transform.DOLocalMoveX(1376, .2f).SetEase(Ease.InBack);
                _pauseBtn[2].transform.DOLocalMoveX(-1420, .2f).SetEase(Ease.InBack).onComplete = () => {
                    _isPauseBtn = true;
                    _pauseUI.transform.parent.gameObject.SetActive(false);
                };
            });
            // Clears the leftover clones and the progress bar's children while the level is
            // hidden.
            if (GameObject.Find("瞄准镜 1(Clone)") != null)
                Destroy(GameObject.Find("瞄准镜 1(Clone)"));

            if (GameObject.Find("苹果(Clone)") != null)
                Destroy(GameObject.Find("苹果(Clone)"));

            for (int a = 0; a < _normalProgress.transform.childCount; a++)
            {
                Destroy(_normalProgress.transform.GetChild(a).gameObject);
            }
            return;
        }

        // Integer Random.Range excludes its upper bound, so the last child is never chosen; Enemy
        // replaces this pick with its own free-slot search.
        var ran = UnityEngine.Random.Range(0, _Levels[_levelindex].transform.childCount - 1);

        // No spawn once _enemycount reaches _remainder - 1.
        if (_enemycount == _remainder - 1)
        {
            isb = false;
        }

        // Further held-back spawns: remainder 8 at index 3 after 6 targets, remainder 9 at index 4
        // after 6 and at index 5 after 7, remainder 11 after 8.
        switch (_remainder)
        {
            case 8:
                if (_levelindex == 3 && _enemycount == _remainder - 2)
                {
                    isb = false;
                }

                break;
            case 9:
                if (_levelindex == 4 && _enemycount == _remainder - 3)
                {
                    isb = false;
                }

                if (_levelindex == 5 && _enemycount == _remainder - 2)
                {
                    isb = false;
                }

                break;
            case 11:
                if (_enemycount == _remainder - 3)
                {
                    isb = false;
                }
                break;
            default:
                break;
        }

        // Only levels 0 to 8 spawn here; when _levelNum is 4 or 10 a second target is added.
        if (isb && _levelindex <= 8)
        {
            Enemy(ran, true);
            if (_levelNum == 4 || _levelNum == 10)
                Enemy(ran, true);
        }
    }

    /// <summary>
    /// Only the last level has a boss to restart.
    /// </summary>
    public void SetBoss()
    {
        if (_levelindex == 9)
            AimedShotBoss.Instance.SetInvoke(true);
    }

    /// <summary>
    /// Rebuilds the current level: slides the retry panel away, re-enables the level and its 物体
    /// children, rearms _isoverLevel, hides the next level's object except on level 9, and starts
    /// spawning. _levelNum and _enemycount are not reset here; the OverLevel failure path resets
    /// them.
    /// </summary>
    private void AgainLevel()
    {
        _againUi.transform.DOLocalMoveY(400, .2f);
        _againLevelbtn[0].transform.DOLocalMoveX(800, .2f).SetEase(Ease.InBack);
        _againLevelbtn[1].transform.DOLocalMoveX(-800, .2f).SetEase(Ease.InBack);

        _LevelUI.text = (_levelindex + 1).ToString();

        _mask.SetActive(false);

        _Levels[_levelindex].SetActive(true);

        var objects = _Levels[_levelindex].transform.Find("物体").gameObject;

        for (int a = 0; a < objects.transform.childCount; a++)
        {
            objects.transform.GetChild(a).gameObject.SetActive(true);
        }

        _againLevelbtn[0].transform.parent.gameObject.SetActive(false);

        _isoverLevel = true;

        if (_levelindex != 9)
            _Levels[_levelindex + 1].SetActive(false);

        // Tanker stage: targets are removed first, and the new five come half a second later
        // because Destroy takes effect at the end of the frame, so the slots would still look
        // occupied to Enemy.
        if (_remainder == 10 && _levelindex == 7)
        {
            _levelNum = 3;
            _text.text = "0";

            objects.transform.Find("油罐车").gameObject.SetActive(true);
            objects.transform.Find("油罐车").DOLocalMoveX(0, 1);


            for (int a = 0; a < _Levels[_levelindex].transform.childCount - 1; a++)
            {
                var slot = _Levels[_levelindex].transform.GetChild(a).gameObject;
                if (slot.transform.childCount > 0)
                {
                    slot.transform.GetChild(0).GetComponent<AimedShotEnemy>().DesUIHp();
                    Destroy(slot.transform.GetChild(0).gameObject);
                }
            }

            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(.5f, () => {
                for (int a = 0; a < 5; a++)
                    Enemy(a, false);
            });
        }

        else if (_levelindex <= 8)
        {
            CreateEnemy(true);
            if (AimedShotNormalProgress.Instance != null)
                AimedShotNormalProgress.Instance.SetSpeedLevel(true);
        }
    }


    /// <summary>
    /// Places one target in a free slot of the current level, if any slot is free, and slides it
    /// in. isb decides whether its collider is enabled once it lands.
    /// </summary>
    void Enemy(int ran, bool isb)
    {
        _enemybool = false;

        // A slot counts as free when it has no children; every child is checked here.
        for (int a = 0; a < _Levels[_levelindex].transform.childCount; a++)
        {
            if (_Levels[_levelindex].transform.GetChild(a).childCount == 0)
                _enemybool = true;
        }

        if (_enemybool)
        {
            _enemycount++;
            var enemy = Instantiate(_enemy);
            // The collider stays off during the slide and is set from isb on arrival.
            enemy.GetComponent<CircleCollider2D>().enabled = false;

            // Draws random slots, last child excluded, until an empty one comes up; the ran
            // argument is always overwritten.
            do
            {
                Debug.Log(1111111111111);
                ran = UnityEngine.Random.Range(0, _Levels[_levelindex].transform.childCount - 1);
            }
            while (_Levels[_levelindex].transform.GetChild(ran).childCount != 0);


            enemy.transform.parent = _Levels[_levelindex].transform.GetChild(ran);

            var pos = _Levels[_levelindex].transform.GetChild(ran).position;
            // The target starts at x = 15 or -15 on the slot's side, at the slot's height.
            if (pos.x > 0)
                enemy.transform.position = new Vector3(15, pos.y, 0);
            else
                enemy.transform.position = new Vector3(-15, pos.y, 0);
            // Size shrinks with height and is clamped to 0.5..1: y = -1.5 gives about 0.67, y = 4
            // gives 0.25 and is raised to 0.5, y = 0.5 gives 2 and is cut to 1.
            var scale = Mathf.Abs(1f / pos.y);
            if (scale < .5)
                scale = .5f;
            if (scale > 1)
                scale = 1;
            enemy.transform.DOScale(scale, 0.1f);

            enemy.transform.DOMoveX(pos.x, 1).onComplete = () => {
                enemy.GetComponent<CircleCollider2D>().enabled = isb;
                enemy.GetComponent<AimedShotEnemy>().CreateUIHp();
                // The first target of the tutorial level starts the progress bar.
                if (_levelNum == 1 && _levelindex == 0)
                {
                    AimedShotNormalProgress.Instance.SetSpeedLevel(false);
                    AimedShotNormalProgress.Instance.SetProgress();
                }
            };
        }
    }
}
