/*
 * Shows say-message events one at a time in a panel with text and an avatar. SayMessage,
 * subscribed in Start, shows a message at once if the panel is hidden and queues it otherwise.
 * Update counts the display time down and, when it runs out, shows the next queued message or
 * hides the panel. The panel's active state tells both methods whether a message is showing.
 */
using Assets.Scripts.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    class MessageHandler : MonoBehaviour
    {
        public GameObject MessagePanel;
        public Text MessageText;
        public Image AvatarImage;
        public float MessageDisplayTime = 5;

        private Queue Messages = new Queue();

        private float displayTimeLeft;

        private void Start()
        {
            EventManager.Instance.OnSayMessage += SayMessage;
        }

        private void SayMessage(object sender, MessageEventArgs e)
        {
            if (MessagePanel.activeSelf)
            {
                Messages.Enqueue(e);
            }
            else
            {
                DisplayMessage(e.Message, e.Sprite, e.DisplayTime);
            }
        }

        public void DisplayMessage(string message, Sprite sprite, float displayTime)
        {
            MessageText.text = message;
            AvatarImage.sprite = sprite;
            MessagePanel.SetActive(true);
            // A zero or negative time falls back to MessageDisplayTime. For example, 0 gives 5
            // seconds, while the MessageEventArgs default of 7 is used as given.
            displayTimeLeft = (displayTime > 0 ? displayTime : MessageDisplayTime);
        }

        private void Update()
        {
            if (MessagePanel.activeSelf)
            {
                if (displayTimeLeft <= 0)
                {
                    if (Messages.Count > 0)
                    {
                        MessageEventArgs m = Messages.Dequeue() as MessageEventArgs;
                        DisplayMessage(m.Message, m.Sprite, m.DisplayTime);
                    }
                    else
                    {
                        MessagePanel.SetActive(false);
                    }
                }
                else
                {
                    displayTimeLeft -= Time.deltaTime;
                }
            }
        }
    }
}
