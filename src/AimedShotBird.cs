/*
 * Flies a bird back and forth and lets it drop its first child when it crosses a "Sights" trigger.
 * The bird fades out, and the child is shown and moved to the bird's parent, so it stays where it
 * was while the bird keeps moving.
 */
using DG.Tweening;
using UnityEngine;

public class AimedShotBird : MonoBehaviour
{
    private GameObject _Child;
    private Vector3 speed = new Vector3(6f, 0, 0);

    void Start()
    {
        _Child = transform.GetChild(0).gameObject;
    }

    void OnEnable()
    {
        speed = new Vector3(5f, 0, 0);
    }


    void Update()
    {
        transform.position += speed * Time.deltaTime;

        // Once local x reaches ±20 (for example 20 after moving right), the bird reverses, fades
        // back in and takes the child back, hidden, two units below it.
        if (Mathf.Abs(transform.localPosition.x) >= 20)
        {
            GetComponent<SpriteRenderer>().DOFade(1,0.1f);
            speed *= -1;
            _Child.transform.parent = transform;
            _Child.transform.localPosition = new Vector3(0,-2,0);
            _Child.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Sights")
        {
            GetComponent<SpriteRenderer>().DOFade(0, 0.1f);
            _Child.SetActive(true);
            _Child.transform.parent = transform.parent;

        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.SetActive(false);
        }
    }
}
