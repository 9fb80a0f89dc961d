/*
 * Keeps the player's score, lives and last checkpoint, adding points from give-points events and
 * refreshing the score text. Falling below y = -30 or being hit costs a life, and at zero lives
 * the game is over. A fall with lives left moves the player to the checkpoint, saves, and reloads
 * the game through the load screen.
 */
using Assets.Scripts.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class PlayerTracker : MonoBehaviour
    {
        public int Score;

        public int Lives = 5;

        public Text ScoreText;

        public LoadScreenManager LoadScreenManager;

        public float LastCheckpointX;
        public float LastCheckpointY;

        private void Start()
        {
            EventManager.Instance.OnGivePoints += GivePoints;
            UpdateUI();
        }

        private void UpdateUI()
        {
            ScoreText.text = Score.ToString();
        }

        private void GivePoints(object sender, ValueEventArgs<int> e)
        {
            Score += e.Value;
            UpdateUI();
        }

        private void FixedUpdate()
        {
            if (transform.position.y < -30)
            {
                TakeLife(true);
            }
        }

        /// <summary>
        /// When no life is left the game is over; otherwise a fall reloads from the checkpoint.
        /// </summary>
        private void TakeLife(bool loadFromCheckpoint = false)
        {
            // For example, with 5 lives a fall leaves 4 and reloads from the checkpoint; with 1
            // life it leaves 0 and calls GameOver instead.
            Lives--;

            if (Lives <= 0)
            {
                GameManager.Instance.GameOver();
            }
            else if (loadFromCheckpoint)
            {
                transform.position = new Vector2(LastCheckpointX, LastCheckpointY);
                GameManager.Instance.SaveData();
                LoadScreenManager.LoadGame();
            }
        }

        public void TakeHit()
        {
            TakeLife(false);
        }
    }
}
