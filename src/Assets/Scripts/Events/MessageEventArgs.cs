/*
 * Carries one message for the event system: its text, an optional avatar sprite, and how long to
 * show it, which is seven unless given.
 */
using UnityEngine;

namespace Assets.Scripts.Events
{
    public class MessageEventArgs : System.EventArgs
    {
        public string Message { get; set; }

        public Sprite Sprite { get; set; }

        public int DisplayTime { get; set; }

        public MessageEventArgs(string message, Sprite sprite, int displayTime = 7)
        {
            Message = message;
            Sprite = sprite;
            DisplayTime = displayTime;
        }
    }
}
