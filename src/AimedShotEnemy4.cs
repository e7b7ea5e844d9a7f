/*
 * Runs an egg that falls at 1 unit per second and grows by 0.2 scale per second while its armature
 * loops GetClose. One "Sights" hit cracks it and deactivates it at once. Reaching "Player" plays
 * Crack and, one second later, resets and deactivates it and ends the level as lost. Both paths
 * restore the local position saved in Start and a scale of 0.5.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class AimedShotEnemy4 : MonoBehaviour
{
    private Vector3 _self;
    private float speed;
    private UnityArmatureComponent _enemy4DB;
    int Hp = 1;

    void Start()
    {
        _self = transform.localPosition;
    }



    private void OnEnable()
    {
        VoiceManager.Instance.PlayVoices("快击碎飞过来的鸡蛋");
        Hp = 1;
        // On the first enable the armature is fetched and GetClose waits 0.5 s; later enables play
        // it at once.
        if (_enemy4DB == null)
        {
            _enemy4DB = transform.GetChild(0).GetComponent<UnityArmatureComponent>();
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
            {
                _enemy4DB.animation.Play("GetClose", 0);
            });
        }
        else
        {
            _enemy4DB.animation.Play("GetClose", 0);
        }
    }
    void Update()
    {
        speed += 2;
        transform.position -= new Vector3(0, 1, 0) * Time.deltaTime;
        transform.localScale += new Vector3(0.2f, 0.2f, 0.2f) * Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            _enemy4DB.animation.Play("Crack", 1);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () =>
            {

                _enemy4DB.RemoveDBEventListener(EventObject.COMPLETE, OnDes);
                transform.localPosition = _self;
                transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                gameObject.SetActive(false);
                AimedShotManager.Instance.OverLevel(false);
            });
        }
        if (collision.tag == "Sights")
        {

            collision.GetComponent<AimedShotPlayerBullet>().Hit();
            Hp--;
            Singleton<AudioManager>.Instance.PlayEffect("crack", false);
            GameObject Child = _enemy4DB.transform.Find("鸡蛋").gameObject;
            // A quick alpha dip on the egg mesh, to 0.6 and back to 1 over 0.2 s each, marks every
            // hit.
            Child.GetComponent<MeshRenderer>().material.DOFade(0.6f, 0.2f).onComplete = () =>
            {
                Child.GetComponent<MeshRenderer>().material.DOFade(1, 0.2f);
            };
            if (Hp <= 0)
            {
                Debug.Log(_self);
                transform.localPosition = _self;
                transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                gameObject.SetActive(false);
            }
        }
    }

    private void OnDes(string type, EventObject eventObject)
    {
    }
}
