using UnityEngine;

/// <summary>
/// The course on the scene's "BG": it scrolls left while it moves and the player is not tripped,
/// and the progress bar fills only then. SetEnd brings in the finish line, its child tagged "end".
/// </summary>
public class DribbleTrainingBG : MonoBehaviour
{
    [SerializeField]
    private float _speed = 4;
    private bool _isMove = true;
    private bool _isObstacle;

    void Update()
    {
        if (_isMove && !_isObstacle)
        {
            transform.position -= new Vector3(_speed * Time.deltaTime, 0, 0);
        }
    }

    public void SetMove(bool b)
    {
        _isMove = b;
        SetProgress();
    }

    public void SetObstacle(bool b)
    {
        _isObstacle = b;
        SetProgress();
    }

    private void SetProgress()
    {
        if (DribbleTrainingNormalProgress.Instance != null)
            DribbleTrainingNormalProgress.Instance.Setprogressbool(_isMove && !_isObstacle);
    }

    /// <summary>
    /// Places the finish line just past the screen's right edge and shows it, so it scrolls in.
    /// </summary>
    public void SetEnd()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform end = transform.GetChild(i);
            if (end.CompareTag("end"))
            {
                float x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x + 1;
                end.position = new Vector3(x, end.position.y, end.position.z);
                end.gameObject.SetActive(true);
                return;
            }
        }
    }
}
