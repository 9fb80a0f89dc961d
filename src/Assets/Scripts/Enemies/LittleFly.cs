/*
 * Drifts the object toward a random target within Range of its start point on each axis, easing
 * there with a Lerp each frame and picking a new target once within one unit. A Player entering
 * its trigger becomes the target. Colliding with the Player costs the player a life through
 * PlayerTracker.TakeHit and sends the fly back toward its start.
 */
using UnityEngine;

namespace Assets.Scripts.Enemies
{
    public class LittleFly : MonoBehaviour
    {
        public float Range = 3;
        public float Speed = 3;

        private Vector3 InitialPosition;
        private Vector3 newPosition;

        void Start()
        {
            InitialPosition = transform.position;

            PositionChange();
        }

        void PositionChange()
        {
            // The two-argument Vector3 constructor sets z to zero, so the target keeps the start
            // z. The distance check in Update is two-dimensional anyway.
            newPosition = InitialPosition +
                          new Vector3(Random.Range(-Range, Range),
                                      Random.Range(-Range, Range));
        }

        void Update()
        {
            // Changed position finished, new one change
            if (Vector2.Distance(transform.position, newPosition) < 1f)
            {
                PositionChange();
            }

            // Move
            transform.position = Vector3.Lerp(transform.position, newPosition, Time.deltaTime * Speed);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.CompareTag("Player"))
            {
                newPosition = collision.transform.position;
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if(collision.gameObject.CompareTag("Player"))
            {
                collision.gameObject.GetComponent<PlayerTracker>().TakeHit();
                newPosition = InitialPosition;
            }
        }
    }
}
