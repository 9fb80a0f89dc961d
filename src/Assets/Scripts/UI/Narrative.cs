/*
 * When an object tagged Player enters the trigger, raises a narrative event. Its text is chosen by
 * NarrativeNr, with no sprite and the default display time.
 */
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class Narrative : MonoBehaviour
    {
        public int NarrativeNr;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                EventManager.Instance.SayNarative(this, new MessageEventArgs(GetMessage(), null));
            }
        }

        private string GetMessage()
        {
            switch(NarrativeNr)
            {
                case 1: return "Once upon a time there was a cherry girl who felt broken inside.";
                case 2: return "She ran…";
                case 3: return "She jumped…";
                case 4: return "She wanted to make that feeling go away.";
                case 5: return "She was really fond of cherry blossoms. She couldn’t stop collecting them…";
                case 6: return "It helped, but just for really short time, just like eating chocolate when you are sad.";
                // Numbers outside 1 to 6 give an empty string, which the narrative handler still
                // shows for its full display time.
                default: return string.Empty;
            }
        }
    }
}
