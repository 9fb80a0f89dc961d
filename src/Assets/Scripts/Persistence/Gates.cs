/*
 * On collision with an object tagged Player, saves through the GameManager, stores the target
 * scene's index under SceneIndex, then loads that scene. Saving first files the scene data under
 * the index that was stored before the switch.
 */
using UnityEngine;

namespace Assets.Scripts.Persistence
{
    public class Gates : MonoBehaviour
    {
        public SceneLoader SceneLoader;
        public Scenes Scene;

        public void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Player")
            {
                FindObjectOfType<GameManager>().SaveData();
                PlayerPrefs.SetInt("SceneIndex", (int)Scene);
                SceneLoader.Load(Scene);
            }
        }
    }
}
