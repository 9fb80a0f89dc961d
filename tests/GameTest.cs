using System;
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, with a save folder of its own, on the scenes that the example
/// builds.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Saves = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Saves;
        EventManager.Instance.ClearAllHandlers();
        Game.Register();
    }

    public void Dispose() => Directory.Delete(Saves, true);

    protected static AudioSource Music => SoundManager.Instance.gameObject.GetComponents<AudioSource>()[0];
    protected static AudioSource Ambience => SoundManager.Instance.gameObject.GetComponents<AudioSource>()[1];

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static void StartScreen()
    {
        SceneManager.LoadScene("StartScene");
        Engine.Step();
    }

    /// <summary>
    /// The New Game button, and one frame of Level1.
    /// </summary>
    protected static PlayerTracker NewGame()
    {
        StartScreen();
        GameManager.Instance.StartNewGame();
        Engine.Step();
        return Find<PlayerTracker>();
    }

    protected static void Enter(Component trigger, Component player) =>
        trigger.gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
}
