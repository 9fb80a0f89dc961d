/*
 * Shows one life icon: each late update displays the full image while the player has at least
 * LiveNr lives and the empty image otherwise. For example, with LiveNr 3 the icon turns empty once
 * Lives drops to 2.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    class HealthBar : MonoBehaviour
    {
        public PlayerTracker Player;
        public GameObject FullImage;
        public GameObject EmptyImage;
        public int LiveNr;

        private void LateUpdate()
        {
            if(Player.Lives < LiveNr)
            {
                EmptyImage.SetActive(true);
                FullImage.SetActive(false);
            }
            else
            {
                EmptyImage.SetActive(false);
                FullImage.SetActive(true);
            }
        }
    }
}
