/*
 * When a ball tagged "Sights" enters its trigger, plays the obstacle's one-shot Hit animation,
 * bounces the ball via AimedShotPlayerBullet.Hit and plays the kick sound.
 */
using UnityEngine;

public class AimedShotObstacle : MonoBehaviour
{
    private DragonBones.UnityArmatureComponent _obstacle;
    // Start is called before the first frame update
    void Start()
    {
        _obstacle = transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
        // Any completed animation, including Hit, sends the armature back to Idle.
        _obstacle.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnIdle);
    }

    // Update is called once per frame
    void Update()
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag== "Sights")
        {
            _obstacle.animation.Play("Hit",1);
            collision.GetComponent<AimedShotPlayerBullet>().Hit();
            Singleton<AudioManager>.Instance.PlayEffect("kick",false);
        }
    }

    
    void OnIdle(string type, DragonBones.EventObject eventObject)
    {
        _obstacle.animation.Play("Idle", 1);
    }
}
