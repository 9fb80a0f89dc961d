using Assets.Scripts;
using UnityEngine;

/// <summary>
/// Continues the saved game: loads the scene stored under SceneIndex, Level1 when none is stored.
/// </summary>
public class LoadScreenManager : MonoBehaviour
{
    public SceneLoader SceneLoader;

    public void LoadGame()
    {
        SceneLoader.Load((Scenes)PlayerPrefs.GetInt(Constants.PlayerPrefs.SceneIndex, (int)Scenes.Level1));
    }
}
