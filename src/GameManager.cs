/*
 * Holds a static instance and coordinates game-wide actions: saving through PlayerPersistence,
 * starting or quitting games, pausing on Escape, and showing game over. On Awake, the LoadGame
 * PlayerPrefs flag decides whether saved player data is loaded. After a clear the first scene only
 * sets the flag, and later scenes load.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Persistence;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public SceneLoader SceneLoader;
    public Animator PausePanelAnimator;
    public GameObject GameOverPanel;
    public PlayerPersistence Player;

    public static GameManager Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        if (PlayerPrefs.GetInt("LoadGame", 0) == 0)
        {
            PlayerPrefs.SetInt("LoadGame", 1);
        }
        else
        {
            Player.LoadPlayerData();
        }
    }

    public void SaveData(int offsetX = 0, int offsetY = 0, int? rotation = null)
    {
        Player.SavePlayerData(offsetX, offsetY, rotation);
    }

    public void StartNewGame()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        SaveSystem.ClearAll();
        SceneLoader.Load(Scenes.Level1);
    }

    public void SaveAndQuit()
    {
        SaveData();
        SceneLoader.Load(Scenes.StartScene);
    }

    public void ClearAndQuit()
    {
        SaveSystem.ClearAll();
        SceneLoader.Load(Scenes.StartScene);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseResumeGame();
        }
    }

    public void PauseResumeGame()
    {
        // The animator's IsActive bool is the pause state. Pausing leaves Time.timeScale as it is,
        // while resuming sets it to 1, undoing PausePanel.StopTime or GameOver.
        bool activeState = PausePanelAnimator.GetBool("IsActive");

        if (activeState)
        {
            PausePanelAnimator.SetBool("IsActive", false);
            Time.timeScale = 1;
            SoundManager.Instance.Resume();
        }
        else
        {
            PausePanelAnimator.SetBool("IsActive", true);
            SoundManager.Instance.Pause();
        }
    }

    public void GameOver()
    {
        GameOverPanel.SetActive(true);
        Time.timeScale = 0;
    }
}
