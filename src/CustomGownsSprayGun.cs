/*
 * Drives the spray gun in the colouring stage. Holding the mouse plays the looping spray sound,
 * the spray animation and particles, and swaps the box collider for the circle one; releasing
 * reverses all of that. Each trigger contact with an object tagged "colour" is counted, and the
 * fifth one fades that zone in, hands over to ShowCards and destroys the gun.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
public class CustomGownsSprayGun : MonoBehaviour
{

    private int _colourcount;

    private UnityArmatureComponent _spraygunDB;
    void Start()
    {
        _spraygunDB = transform.GetChild(1).GetComponent<UnityArmatureComponent>();
        
    }
    void Update()
    {
        
    }



    private void OnMouseDown()
    {
        Singleton<AudioManager>.Instance.PlayEffect("喷漆", true);
        _spraygunDB.animation.Play("Spray", 0);
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnMouseUp()
    {
        Singleton<AudioManager>.Instance.StopEffect("喷漆");
        _spraygunDB.animation.Play("Idle", 0);
        transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "colour")
        {
            _colourcount++;
            Debug.Log(_colourcount);
            // Only the zone touched on the fifth count is faded in here.
            if (_colourcount >= 5)
            {
                collision.GetComponent<SpriteRenderer>().material.DOFade(1,0.5f);
                CustomGownsManager.Instance.ShowCards();
                Destroy(gameObject);
            }
            // Destroy(collision) removes just that Collider2D component, so a zone cannot be
            // counted twice while its object stays visible.
            Destroy(collision);

        }
    }

 
}
