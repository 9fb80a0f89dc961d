/*
 * Freezes game time by setting Time.timeScale to 0; GameManager.PauseResumeGame sets it back to 1
 * on resume.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class PausePanel : MonoBehaviour
    {
        public void StopTime()
        {
            Time.timeScale = 0;
        }
    }
}
