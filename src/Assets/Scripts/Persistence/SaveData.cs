/*
 * Defines the saved player and scene records and a static SaveSystem that writes them as binary
 * files under Application.persistentDataPath. There is one save.dat for player stats and one
 * scene_N.dat per scene index. Each file, and each optional field, starts with a bool telling
 * whether a value follows, so the readers must read in exactly the order the writers wrote.
 * Loading gives a new empty record when no file exists and null when the file's first flag is
 * false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Persistence
{
    [System.Serializable]
    public class SaveData
    {
        public int Lives { get; set; }
        public int Score { get; set; }
        public float LastCheckpointX { get; set; }
        public float LastCheckpointY { get; set; }
    }

    /// <summary>
    /// Per-scene state. Position is written with its length, so any array length round-trips,
    /// though the player loader reads three entries; DeletedObjects holds PersistentID values.
    /// </summary>
    [System.Serializable]
    public class SceneData
    {
        public float[] Position { get; set; }
        public float Rotation;
        public List<string> DeletedObjects;
    }

    public static class SaveSystem
    {
        private static string GetSavePath()
        {
            return Application.persistentDataPath + "/save.dat";
        }

        private static string GetScenePath(int sceneIndex)
        {
            return $"{Application.persistentDataPath}/scene_{sceneIndex}.dat";
        }

        public static void Save(SaveData data)
        {
            // Layout is a bool flag, then int32 Lives, int32 Score, float X and float Y.
            // FileMode.Create truncates any older file, and a null record writes only the false
            // flag.
            using (FileStream fs = new FileStream(GetSavePath(), FileMode.Create))
            using (BinaryWriter w = new BinaryWriter(fs))
            {
                w.Write(data != null);
                if (data != null)
                {
                    w.Write(data.Lives);
                    w.Write(data.Score);
                    w.Write(data.LastCheckpointX);
                    w.Write(data.LastCheckpointY);
                }
            }
        }

        public static SaveData Load()
        {
            // Starting from an empty record means a missing file yields zeros, including zero
            // lives, rather than null.
            SaveData data = new SaveData();
            string path = GetSavePath();
            if(File.Exists(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                using (BinaryReader r = new BinaryReader(fs))
                {
                    if (r.ReadBoolean())
                    {
                        data.Lives = r.ReadInt32();
                        data.Score = r.ReadInt32();
                        data.LastCheckpointX = r.ReadSingle();
                        data.LastCheckpointY = r.ReadSingle();
                    }
                    else
                    {
                        data = null;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Sets LoadGame to 0 so GameManager's next Awake starts fresh instead of loading, and sets
        /// TutorialStage to 1. It also deletes the player file and the file for every value of the
        /// Scenes enum.
        /// </summary>
        public static void ClearAll()
        {
            PlayerPrefs.SetInt("LoadGame", 0);
            PlayerPrefs.SetInt("TutorialStage", 1);
            Clear();

            foreach(var scene in Enum.GetValues(typeof(Scenes)))
            {
                ClearScene((Scenes)scene);
            }
        }

        public static void Clear()
        {
            string path = GetSavePath();
            if (File.Exists(path))
            {
                File.Delete(path);     
            }
        }

        public static void SaveScene(SceneData data, int sceneIndex)
        {
            using (FileStream fs = new FileStream(GetScenePath(sceneIndex), FileMode.Create))
            using (BinaryWriter w = new BinaryWriter(fs))
            {
                w.Write(data != null);
                if (data != null)
                {
                    w.Write(data.Position != null);
                    if (data.Position != null)
                    {
                        // The length goes before the values so LoadScene knows how many floats to
                        // read back.
                        w.Write(data.Position.Length);
                        foreach (float value in data.Position)
                        {
                            w.Write(value);
                        }
                    }

                    w.Write(data.Rotation);

                    w.Write(data.DeletedObjects != null);
                    if (data.DeletedObjects != null)
                    {
                        w.Write(data.DeletedObjects.Count);
                        foreach (string id in data.DeletedObjects)
                        {
                            // Null IDs are written as empty strings, so a round trip turns them
                            // into empty entries. BinaryWriter prefixes each string with its
                            // length.
                            w.Write(id ?? string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the current SceneIndex, or that of Level1 if none is set, when no index is given.
        /// </summary>
        public static bool SceneSaveExists(int? sceneIndex = null)
        {
            sceneIndex = sceneIndex ?? PlayerPrefs.GetInt("SceneIndex", (int)Scenes.Level1);
            return File.Exists(GetScenePath(sceneIndex.Value));
        }

        public static SceneData LoadScene(int sceneIndex)
        {
            // Follows the same convention as Load: a missing file gives an empty record with null
            // Position and DeletedObjects, and a false first flag gives null.
            SceneData data = new SceneData();
            string path = GetScenePath(sceneIndex);
            if (File.Exists(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                using (BinaryReader r = new BinaryReader(fs))
                {
                    if (r.ReadBoolean())
                    {
                        if (r.ReadBoolean())
                        {
                            int length = r.ReadInt32();
                            data.Position = new float[length];
                            for (int i = 0; i < length; i++)
                            {
                                data.Position[i] = r.ReadSingle();
                            }
                        }

                        // Rotation is read whether or not a position was present, matching
                        // SaveScene, which writes it unconditionally.
                        data.Rotation = r.ReadSingle();

                        if (r.ReadBoolean())
                        {
                            int count = r.ReadInt32();
                            data.DeletedObjects = new List<string>(count);
                            for (int i = 0; i < count; i++)
                            {
                                data.DeletedObjects.Add(r.ReadString());
                            }
                        }
                    }
                    else
                    {
                        data = null;
                    }
                }
            }

            return data;
        }

        public static void ClearScene(Scenes scene)
        {
            string path = GetScenePath((int)scene);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
