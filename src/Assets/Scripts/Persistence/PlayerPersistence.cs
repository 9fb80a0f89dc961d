/*
 * Saves and restores the player's state in two parts. Score, lives and checkpoint go to the shared
 * save file. Position, rotation and the IDs of destroyed tracked objects go to the file for the
 * SceneIndex stored in PlayerPrefs. Destroyed IDs are gathered from object-destroyed events
 * without duplicates, and on load any TrackedObjects whose ID is in the restored list are
 * destroyed.
 */
using Assets.Scripts.Events;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Persistence
{
    public class PlayerPersistence : MonoBehaviour
    {
        public PlayerTracker Player;
        public PersistentID[] TrackedObjects;
        private List<string> DeletedObjects = new List<string>();
        
        private void Start()
        {
            EventManager.Instance.OnObjectDestroyed += ObjectDestroyed;
        }

        private void ObjectDestroyed(object sender, ValueEventArgs<string> e)
        {
            if(!DeletedObjects.Contains(e.Value))
            {
                DeletedObjects.Add(e.Value);
            }
        }

        /// <summary>
        /// offsetX and offsetY shift the saved position from the current transform, and a given
        /// rotation replaces the current z angle. For example, at (3.5, 2) with offsetX 1, the
        /// saved position is (4.5, 2, z).
        /// </summary>
        public void SavePlayerData(int offsetX = 0, int offsetY = 0, int? rotation = null)
        {
            SaveData saveData = new SaveData();
            saveData.Score = Player.Score;
            saveData.Lives = Player.Lives;
            saveData.LastCheckpointX = Player.LastCheckpointX;
            saveData.LastCheckpointY = Player.LastCheckpointY;

            SaveSystem.Save(saveData);

            // With no SceneIndex stored, the index of Level1 is used.
            var sceneIndex = PlayerPrefs.GetInt("SceneIndex", (int)Scenes.Level1);

            SceneData sceneData = new SceneData();
            sceneData.Position = new float[] { this.transform.position.x + offsetX, this.transform.position.y + offsetY, this.transform.position.z };
            sceneData.Rotation = rotation ?? this.transform.eulerAngles.z;
            sceneData.DeletedObjects = DeletedObjects;

            SaveSystem.SaveScene(sceneData, sceneIndex);
        }

        public void LoadPlayerData()
        {
            var saveData = SaveSystem.Load();
            var sceneData = SaveSystem.LoadScene(PlayerPrefs.GetInt("SceneIndex", (int)Scenes.Level1));

            if(sceneData != null && sceneData.Position != null)
            {
                this.transform.position = new Vector3(sceneData.Position[0], sceneData.Position[1], sceneData.Position[2]);
                this.transform.eulerAngles = new Vector3(this.transform.rotation.x, this.transform.rotation.y, sceneData.Rotation);
            }

            if(sceneData.DeletedObjects != null)
            {
                // The loaded list replaces the one collected so far, so IDs reported earlier in
                // this session before loading are dropped.
                DeletedObjects = sceneData.DeletedObjects;
            }

            if (TrackedObjects != null)
            {
                foreach (var obj in TrackedObjects)
                {
                    // Null entries are skipped, which covers objects already destroyed in the
                    // scene.
                    if (obj != null && DeletedObjects.Contains(obj.UniqueID))
                    {
                        Destroy(obj.gameObject);
                    }
                }
            }

            Player.Score = saveData.Score;
            Player.Lives = saveData.Lives;
            Player.LastCheckpointX = saveData.LastCheckpointX;
            Player.LastCheckpointY = saveData.LastCheckpointY;
        }
    }
}
