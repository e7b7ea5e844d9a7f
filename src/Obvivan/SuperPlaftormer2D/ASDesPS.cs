/*
 * Destroys its GameObject once the attached ParticleSystem stops playing, or as soon as its
 * renderer is no longer seen by any camera.
 */
using UnityEngine;

namespace Obvivan.SuperPlaftormer2D
{
    public class ASDesPS : MonoBehaviour
    {
        private ParticleSystem thisParticleSystem;

        void Start()
        {
            thisParticleSystem = GetComponent<ParticleSystem>();
        }

        void Update()
        {
            if (thisParticleSystem.isPlaying)
                return;

            Destroy(gameObject);
        }

        void OnBecameInvisible()
        {
            Destroy(gameObject);
        }
    }
}
