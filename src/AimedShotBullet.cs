/*
 * Handles a boss bomb's hits. Reaching "Player" plays an effect and, half a second later, stops
 * the boss laying bombs, destroys every bomb under its spawn point and ends the level as lost;
 * hitting "Sights" plays the effect and removes only this bomb.
 */
using UnityEngine;

public class AimedShotBullet : MonoBehaviour
{
    [SerializeField] private ParticleSystem _texiao;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    public void DesSelf()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
           
            Singleton<AudioManager>.Instance.PlayEffect("boss", false);
            ParticleSystem particleSystem = Instantiate(_texiao);
            particleSystem.transform.position = transform.position;
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () => {
                AimedShotBoss.Instance.SetInvoke(false);
                AimedShotBoss.Instance.DesBullet();
                AimedShotManager.Instance.OverLevel(false);
            });
        }
        // A bomb that touches the player is not destroyed here; DesBullet removes it later along
        // with the others.
        if (collision.tag == "Sights")
        {
            Singleton<AudioManager>.Instance.PlayEffect("boss", false);
            ParticleSystem particleSystem = Instantiate(_texiao);
            particleSystem.transform.position = transform.position;
            Destroy(gameObject);
        }
    }
}
