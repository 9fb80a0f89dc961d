/*
 * Shows narrative events one at a time in a text panel without an avatar. Events that arrive while
 * the panel is active are queued. Update counts the display time down each frame and, at zero,
 * shows the next queued entry or hides the panel.
 */
using Assets.Scripts.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    class NarrativeHandler : MonoBehaviour
    {
        public GameObject MessagePanel;
        public Text MessageText;
        public float MessageDisplayTime = 10;

        private Queue Messages = new Queue();

        private float displayTimeLeft;

        private void Start()
        {
            EventManager.Instance.OnSayNarative += SayNarative;
        }

        private void SayNarative(object sender, MessageEventArgs e)
        {
            if (MessagePanel.activeSelf)
            {
                Messages.Enqueue(e);
            }
            else
            {
                DisplayMessage(e.Message, e.DisplayTime);
            }
        }

        public void DisplayMessage(string message, float displayTime)
        {
            MessageText.text = message;
            MessagePanel.SetActive(true);
            // Zero or negative durations use MessageDisplayTime, which is 10 by default. Events
            // built with the MessageEventArgs default pass 7 and keep it.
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
                        DisplayMessage(m.Message, m.DisplayTime);
                    }
                    else
                    {
                        MessagePanel.SetActive(false);
                    }
                }
                else
                {
                    // Time.deltaTime is scaled, so the countdown stalls while Time.timeScale is 0,
                    // for example during game over.
                    displayTimeLeft -= Time.deltaTime;
                }
            }
        }
    }
}
