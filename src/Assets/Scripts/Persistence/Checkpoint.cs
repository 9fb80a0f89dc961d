/*
 * When an object tagged Player enters the trigger, records this object's x and y as the player's
 * last checkpoint. It then switches off the optional light objects and disables its BoxCollider2D,
 * so that collider raises no further triggers.
 */
using UnityEngine;

namespace Assets.Scripts.Persistence
{
    public class Checkpoint : MonoBehaviour
    {
        public GameObject Light;
        public GameObject SpotLight;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                PlayerTracker p = collision.GetComponent<PlayerTracker>();
                p.LastCheckpointX = transform.position.x;
                p.LastCheckpointY = transform.position.y;


                if (Light != null)
                {
                    Light.SetActive(false);
                }

                if(SpotLight != null)
                {
                    SpotLight.SetActive(false);
                }

                transform.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
}
