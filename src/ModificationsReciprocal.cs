/*
 * Plays the pre-level countdown. SetTime shows the parent's first child and starts StartTime.
 * StartTime shows one number sprite per second, then the go sprite, and starts the grid through
 * ModificationsManager.NextLevel.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class ModificationsReciprocal : MonoBehaviour
{
    private Image _reciprocal;
    private int _time;
    [SerializeField]
    private Sprite[] _recs;

    void Start()
    {
        _reciprocal = GetComponent<Image>();
    }
    public void SetTime(int time)
    {
        transform.parent.GetChild(0).gameObject.SetActive(true);
        Debug.Log("倒数321" + time);
        StartCoroutine(StartTime(time));
    }

    /// <summary>
    /// _recs is indexed by the remaining count, so SetTime(3) shows _recs[3], [2] and [1] one
    /// second apart and then _recs[0]; it needs time + 1 sprites.
    /// </summary>
    private IEnumerator StartTime(int time)
    {
        _time = time;
        while (_time > 0)
        {
            Singleton<AudioManager>.Instance.PlayEffect("咚", false);
            _reciprocal.DOFade(1, 0.1f);
            _reciprocal.transform.localScale = new Vector3(2, 2, 2);
            _reciprocal.sprite = _recs[_time];
            _reciprocal.SetNativeSize();
            _reciprocal.transform.DOScale(1, 0.3f).SetEase(Ease.OutBounce).OnComplete(delegate ()
            {
                _reciprocal.DOFade(0, 0.5f);
            });
            yield return new WaitForSeconds(1);
            _time--;
        }
        _reciprocal.transform.localScale = new Vector3(2, 2, 2);
        _reciprocal.sprite = _recs[0];
        _reciprocal.SetNativeSize();
        // The grid begins filling while the go animation is still playing.
        ModificationsManager.Instance.NextLevel();

        Singleton<AudioManager>.Instance.PlayEffect("go", false);
        // After the shake, the camera is put back at (0, 0, -10).
        Camera.main.transform.DOPunchPosition(new Vector3(0.5f, 0.5f, 0.5f), 0.2f, 10).OnComplete(delegate () 
        {
            Camera.main.transform.position = new Vector3(0, 0, -10);
        });
        _reciprocal.transform.DOScale(1, 0.2f).SetEase(Ease.OutBounce).OnComplete(delegate ()
        {
            _reciprocal.transform.DOPunchScale(new Vector3(0.2f,0.2f), 0.2f, 10);
        });
        // When the fades finish, the overlay and this object are hidden, ready for the next
        // SetTime.
        _reciprocal.DOFade(1, 0.2f).OnComplete(delegate () 
        {
            _reciprocal.DOFade(0.5f, 0.3f).OnComplete(delegate () 
            {
                transform.parent.GetChild(0).gameObject.SetActive(false);
                gameObject.SetActive(false);
            });
        });
    }
    void Update()
    {

    }
}
