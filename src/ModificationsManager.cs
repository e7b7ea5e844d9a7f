/*
 * Runs a find-the-odd-character round. Each level fills a grid with cells showing one character
 * image and swaps a few cells for a second image. Start restores the saved level and grid size.
 * Tips then advances the level, picks the two images and the timer, and hands a preview card to
 * ModificationsUI. When the card is dismissed, Reciprocal clears the old grid and starts the
 * countdown, whose end calls NextLevel. NextLevel starts CreateGem, which draws the odd positions
 * with RandomBadItem and spawns the cells. AddFont counts found odd cells toward a win, Chance and
 * Fail handle misses and time-outs, and PlayerPrefs keeps the furthest level reached.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModificationsManager : MonoBehaviour
{
    /// <summary>
    /// When set, play starts at level 0 with a fixed cap of three levels and a 10-second timer, and
    /// cells keep their prefab background instead of TianZi.
    /// </summary>
    public bool IsLevel;
    public static ModificationsManager Instance;

    /// <summary>
    /// Pointer used on level 1: CreateGem reparents it onto the odd cell, and it is destroyed once
    /// level 1 is won or failed, or when a later level builds its grid.
    /// </summary>
    [SerializeField]
    private GameObject _tips;
    [SerializeField]
    private GameObject _reciprocal;
    /// <summary>
    /// Grid containers by size stage: index 0 holds 15 cells, 1 holds 18, 2 holds 20 and 3 holds
    /// 24; CreateGem picks one from the cell count.
    /// </summary>
    [SerializeField]
    private Transform[] _fontParent;
    [SerializeField]
    private GameObject _fontItem;

    private List<GameObject> _fontList = new List<GameObject>();
    private GameObject _curItem;
    private ModificationsUI _ui;

    /// <summary>
    /// Current level. Start sets it one below the saved value, and Tips increments it before each
    /// level is built.
    /// </summary>
    private int _levelIndex;
    public int LevelIndex { get { return _levelIndex; } }
    /// <summary>
    /// Each level needs two sprites in the resource folder, so the sprite count is halved;
    /// advancing past this value ends the game.
    /// </summary>
    private int _maxLevel;
    /// <summary>
    /// Number of odd cells this level. It grows by one per level and restarts at 1 when the grid
    /// grows at levels 5, 10 and 15.
    /// </summary>
    private int _errorFont;
    private int _time;
    private bool _tipsBool = true;
    /// <summary>
    /// Index into _fonts of the odd image; _ranB is the other index, used for the ordinary cells.
    /// </summary>
    private int _ranA;
    private int _ranB;
    [SerializeField]
    private Sprite _redCircle;
    private bool _istime;
    public Sprite TianZi;
    private int _index;
    private bool _isBad;
    private int _badCount;
    /// <summary>
    /// 1-based grid positions of the odd cells, filled by RandomBadItem and emptied by Reciprocal.
    /// </summary>
    private List<int> _numList = new List<int>();
    [SerializeField]
    private string[] _fonts = new string[2];
    private int _fontCount = 15;
    /// <summary>
    /// Sign flipped on every Chance call, so successive shakes go in opposite directions.
    /// </summary>
    private int _x = 1;
    /// <summary>
    /// Lets Fail run only once per scene.
    /// </summary>
    private bool _isFail = true;
    private Coroutine _failFont;

    /// <summary>
    /// Odd cells found this level; Tips resets it to 0.
    /// </summary>
    private int _errorFontCount = 3;

    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        Destroy(Instance);
    }
    // Use this for initialization
    void Start()
    {
        Singleton<AudioManager>.Instance.PlayBGM("找字BGM");
        _ui = GameObject.Find("Canvas").GetComponent<ModificationsUI>();
        _fonts[0] = "汉字找茬/字体";
        _fonts[1] = "汉字找茬/汉字";
        Sprite[] sps = Resources.LoadAll<Sprite>("汉字找茬");
        _maxLevel = sps.Length / 2;
        Debug.Log("总关卡：" + sps.Length / 2);

        if (IsLevel)
        {
            _levelIndex = 0;
            _errorFont = 0;
            _maxLevel = 3;
        }
        else
        {
            // Saved values are written after Tips increments them, so one is subtracted here and
            // the first Tips call lands back on the saved level. Example: saved level 7 with 3 odd
            // cells gives 6 and 2 here; RestoreData picks the 18-cell grid, and Tips then yields
            // level 7 with 3 odd cells.
            _levelIndex = PlayerPrefs.GetInt("ModiLevelIndex") - 1;
            _errorFont = PlayerPrefs.GetInt("ModiErrorFont") - 1;
        }
        RestoreData();
        // With no saved data GetInt returns 0, which gives -1 above; it is clamped so that the
        // first Tips call reaches level 1.
        if (_levelIndex < 0)
        {
            _levelIndex = 0;
            _errorFont = 0;
        }
        Debug.Log("当前关卡：" + (_levelIndex + 1));


    }

    /// <summary>
    /// Activates the grid matching a resumed level, using the bands Tips switches at: below 5 keeps
    /// the 15-cell grid, 5 to 9 uses 18 cells, 10 to 14 uses 20, and 15 up uses 24.
    /// </summary>
    private void RestoreData()
    {
        if (_levelIndex < 5)
            return;
        else if (_levelIndex >= 5 && _levelIndex < 10)
        {
            _fontParent[1].gameObject.SetActive(true);
            _fontCount = 18;
        }
        else if (_levelIndex < 15)
        {
            _fontParent[2].gameObject.SetActive(true);
            _fontCount = 20;
        }
        else
        {
            _fontParent[3].gameObject.SetActive(true);
            _fontCount = 24;
        }
    }
    /// <summary>
    /// Shakes the UI's first child by 10 units, alternating direction, then moves it back to the
    /// origin. The flag goes on to ModificationsUI.Chance, which spends a try when it is true and
    /// restores all tries when it is false.
    /// </summary>
    public void Chance(bool b)
    {
        _x *= -1;
        _ui.transform.GetChild(0).DOPunchPosition(new Vector3(_x * 10, _x * 10, 0), 0.5f, 10).OnComplete(delegate ()
        {
            _ui.transform.GetChild(0).DOLocalMove(Vector3.zero, 0.2f);
        });
        _ui.Chance(b);
    }
    public void Tips()
    {
        _errorFontCount = 0;
        _levelIndex++;
        _errorFont++;
        switch (_levelIndex)
        {
            case 5:
                _fontParent[1].gameObject.SetActive(true);
                _fontCount = 18;
                _errorFont = 1;
                break;
            case 10:
                _fontParent[2].gameObject.SetActive(true);
                _fontCount = 20;
                _errorFont = 1;
                break;
            case 15:
                _fontParent[3].gameObject.SetActive(true);
                _fontCount = 24;
                _errorFont = 1;
                break;
            default:
                break;
        }
        // Timer rules: 7 seconds, 9 with four odd cells, 11 with five, and 10 whenever IsLevel is
        // set.
        _time = 7;
        if (_errorFont == 4)
            _time = 9;
        if (_errorFont == 5)
            _time = 11;
        if (IsLevel)
            _time = 10;
        _ui.SetTime(_time);
        MddificationsNorPro.Instance.SetMaxPro(_time);
        // Progress is written only when it is beyond the furthest saved level, so replaying an
        // earlier level does not lower it.
        if (_levelIndex >= PlayerPrefs.GetInt("ModiLevelIndex"))
        {
            PlayerPrefs.SetInt("ModiErrorFont", _errorFont);
            PlayerPrefs.SetInt("ModiLevelIndex", _levelIndex);
        }
        _ui.SetLevelUI();
        // Past the last level the timer stops; 4 seconds later the saved progress is reset to
        // level 1 and the scene reloads.
        if (_levelIndex > _maxLevel)
        {
            _ui.SetTime(0);
            MddificationsNorPro.Instance.SetPro(false);
            Debug.Log("完成所有关卡。胜利");

            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(4, delegate ()
            {
                PlayerPrefs.SetInt("ModiLevelIndex", 1);
                PlayerPrefs.SetInt("ModiErrorFont", 1);
                SceneManager.LoadScene("汉字找茬");
            });

            return;
        }
        // Each draw is 0 or 1, so the loop ends with one of each, and the odd and ordinary cells
        // use different image sets.
        do
        {
            _ranA = Random.Range(0, 2);
            _ranB = Random.Range(0, 2);
        }
        while (_ranA == _ranB);
        // The preview card shows the odd image and how many of it to find.
        _ui.Tips(Resources.Load<Sprite>(_fonts[_ranA] + _levelIndex), _errorFont);
    }
    public void Fail()
    {
        // A time-out and a final miss can both reach here, but only the first call proceeds.
        if (!_isFail)
            return;
        _isFail = false;
        Singleton<UI_ShowAd>.Instance.LoadNShow(false);
        Singleton<AudioManager>.Instance.PlayEffect("失败", false);
        VoiceManager.Instance.PlayVoices("时间到！");
        if (_levelIndex == 1)
        {
            Destroy(_tips);
        }
        _failFont = StartCoroutine(FailFont());
    }

    /// <summary>
    /// Walks the odd positions, disabling each cell and pulsing its image. A cell flagged IsBadGem
    /// also gets a red circle and a one-second pause. The retry screen appears after the loop.
    /// </summary>
    private IEnumerator FailFont()
    {
        for (int i = 0; i < _numList.Count; i++)
        {
            int index = _numList[i] - 1;
            _fontList[index].GetComponent<Button>().interactable = false;
            _fontList[index].transform.GetChild(0).DOScale(1.5f, 0.5f).OnComplete(delegate ()
             {
                 _fontList[index].transform.GetChild(0).DOScale(1, 0.5f);
             });
            if (_fontList[index].GetComponent<ModificationsCharacters>().IsBadGem)
            {
                GameObject redCircle = new GameObject();
                redCircle.AddComponent<Image>().sprite = _redCircle;
                redCircle.transform.SetParent(_fontList[index].transform);
                redCircle.transform.localPosition = Vector3.zero;
                redCircle.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
                yield return new WaitForSeconds(1);
            }
        }
        _ui.SetAgainUI();
    }

    public void AddMark()
    {

    }
    /// <summary>
    /// Counts one found odd cell. When the count reaches _badCount, the reveal coroutine is
    /// stopped, the timer is zeroed and the manager's first child is shown. A random variant, 1 or
    /// 2, picks the voice line.
    /// </summary>
    public void AddFont()
    {
        _errorFontCount++;
        _ui.SetTeacherHappy();
        if (_errorFontCount >= _badCount)
        {
            if (_failFont != null)
                StopCoroutine(_failFont);
            Debug.Log("胜利 计算分数");
            Singleton<AudioManager>.Instance.PlayEffect("胜利1", false);
            _ui.SetTime(0);
            transform.GetChild(0).gameObject.SetActive(true);
            int ran = Random.Range(1, 3);
            _ui.SetNextBtn(ran.ToString());
            VoiceManager.Instance.PlayVoices("完成" + ran);

            // The progress call comes one second after the win.
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, delegate ()
            {
                MddificationsNorPro.Instance.SetPro(true);
            });
        }
        if (_levelIndex == 1 && _tips != null)
        {
            Debug.Log("ssssdiao");
            Destroy(_tips);
        }
    }
    /// <summary>
    /// Clears the finished grid and starts the three-second countdown; ModificationsReciprocal
    /// calls NextLevel when the countdown ends.
    /// </summary>
    public void Reciprocal()
    {
        StopCoroutine(CreateGem(_fontCount));
        // Clearing _istime makes a still-running CreateGem stop at its next cell.
        _istime = false;
        _numList.Clear();
        for (int i = 0; i < _fontList.Count; i++)
        {
            Destroy(_fontList[i].gameObject);
        }
        // The list is emptied half a second later; the objects themselves are already queued for
        // destruction above.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, delegate ()
        {
            _fontList.Clear();
        });
        _reciprocal.SetActive(true);
        _reciprocal.GetComponent<ModificationsReciprocal>().SetTime(3);
    }
    /// <summary>
    /// Hides the object AddFont shows on a win and starts filling the grid.
    /// </summary>
    public void NextLevel()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        _istime = true;
        StartCoroutine(CreateGem(_fontCount));
    }
    /// <summary>
    /// Spawns gemCount cells, one every 0.05 seconds. Each cell gets the odd or the ordinary image
    /// according to its 1-based position.
    /// </summary>
    private IEnumerator CreateGem(int gemCount)
    {
        RandomBadItem(_errorFont, gemCount);

        for (int i = 0; i < gemCount; i++)
        {
            // Positions in _numList start at 1, so the loop index is shifted by one.
            int badIndex = i + 1;
            if (_istime)
            {
                _curItem = Instantiate(_fontItem);
                if (!IsLevel)
                    _curItem.GetComponent<Image>().sprite = TianZi;
            }
            else
            {
                break;
            }

            // Only the four counts that _fontCount takes (15, 18, 20, 24) have a container; any
            // other count leaves the cell unparented.
            switch (gemCount)
            {
                case 15:
                    _curItem.transform.SetParent(_fontParent[0]);
                    break;
                case 16:
                    break;
                case 17:
                    break;
                case 18:
                    _curItem.transform.SetParent(_fontParent[1]);
                    break;
                case 19:
                    break;
                case 20:
                    _curItem.transform.SetParent(_fontParent[2]);
                    break;
                case 21:
                    break;
                case 22:
                    break;
                case 23:
                    break;
                case 24:
                    _curItem.transform.SetParent(_fontParent[3]);
                    break;
                default:
                    break;
            }

            // Scale is reset after parenting because SetParent keeps the world scale by default.
            _curItem.transform.localScale = Vector3.one;
            _fontList.Add(_curItem);

            Transform gemTrans = _curItem.transform.GetChild(0);
            for (int j = 0; j < _numList.Count; j++)
            {
                if (badIndex == _numList[j])
                {
                    _isBad = true;
                }
            }

            if (_isBad)
            {
                _isBad = false;
                gemTrans.GetComponent<Image>().sprite = Resources.Load<Sprite>(_fonts[_ranA] + _levelIndex);
                _curItem.GetComponent<ModificationsCharacters>().IsBadGem = true;
                // Level 1 is a guided level. The pointer sits on the odd cell, which is tinted
                // green, and the ordinary cells are made unclickable in the else branch.
                if (_levelIndex == 1)
                {
                    _tips.SetActive(true);
                    _tips.transform.SetParent(_curItem.transform);
                    _tips.transform.localPosition = Vector3.zero;
                    _curItem.GetComponent<Image>().color = Color.green;
                }
                else if (_tips != null)
                {
                    Debug.Log("ssssdiao");
                    Destroy(_tips);
                }
            }
            else
            {
                if (_levelIndex == 1)
                {
                    _curItem.GetComponent<Button>().interactable = false;
                }
                gemTrans.GetComponent<Image>().sprite = Resources.Load<Sprite>(_fonts[_ranB] + _levelIndex);
            }
            _curItem.GetComponent<Image>().DOFade(1, 0.2f);
            gemTrans.GetComponent<Image>().DOFade(1, 0.2f);
            gemTrans.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10);
            yield return new WaitForSeconds(0.05f);
        }

        // Once all the cells are placed, the tries are restored and the timer is started.
        Chance(false);
        _ui.SetTime(_time);
        if (_istime && _levelIndex == 1)
        {
            MddificationsNorPro.Instance.SetPro(false);
        }
    }
    /// <summary>
    /// Adds distinct random positions in 1..maxCount to _numList until it holds count of them. It
    /// finishes only when count is at most maxCount, and it expects the list to start empty. The
    /// check comes at the end of the loop, so a count of 0 still adds one position.
    /// </summary>
    private void RandomBadItem(int count, int maxCount)
    {
        _badCount = count;
        do
        {
            int ran = Random.Range(1, maxCount + 1);

            if (!_numList.Contains(ran))
            {
                _numList.Add(ran);
            }
        } while (_numList.Count < count);
    }
}
