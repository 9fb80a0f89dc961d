/*
 * When an object tagged Player enters the trigger, raises a say-message event. Its text is this
 * GameObject's name, with no sprite and the default display time.
 */
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.NPCs
{
    public class NPC : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                SayMessage();
            }
        }

        private void SayMessage()
        {
            EventManager.Instance.SayMessage(this, new MessageEventArgs(name, null));
        }
    }
}
