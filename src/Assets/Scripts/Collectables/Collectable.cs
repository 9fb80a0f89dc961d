/*
 * Awards Points once when an object tagged Player enters the trigger. It raises the give-points
 * event, spawns the optional particle effect at this position and plays the collected sound. It
 * then destroys the object after DestroyDelay seconds, and the active flag blocks a second award
 * during that wait.
 */
using Assets.Scripts.Events;
using Assets.Scripts.Audio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Collectables
{
    public class Collectable : MonoBehaviour
    {
        public int Points = 2;

        public ParticleSystem Particle;
        /// <summary>
        /// Seconds to wait before destroying the object. Because it is an int, the wait is always a
        /// whole number of seconds.
        /// </summary>
        public int DestroyDelay;

        public SoundClip CollectedSound;
        
        /// <summary>
        /// Cleared on the first collect, so re-entering the trigger before the object is destroyed
        /// awards nothing.
        /// </summary>
        protected bool active = true;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (active && other.gameObject.CompareTag("Player"))
            {
                Collect(other);
            }
        }

        private void Collect(Collider2D other)
        {
            active = false;
            EventManager.Instance.GivePoints(this, new ValueEventArgs<int>(Points));

            if (Particle != null)
            {
                Instantiate(Particle, this.transform.position, Quaternion.identity);
            }

            StartCoroutine(DestroyCollectable());

            SoundManager.Instance.PlaySound(CollectedSound);
        }

        private IEnumerator DestroyCollectable()
        {
            yield return new WaitForSeconds(DestroyDelay);
            Destroy(this.gameObject);
        }
    }
}
