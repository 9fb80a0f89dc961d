/*
 * Checks how the game starts, loads scenes and restores saves. Each test drives the start screen
 * and then the GameManager, SceneLoader or LoadScreenManager calls. It then checks the active
 * scene, the .dat files in the test's own save folder, the stored preferences, the music and the
 * player's lives and score.
 */
using System;
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Collectables;
using Assets.Scripts.Events;
using Assets.Scripts.Persistence;
using UnityEngine;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void NewGameWipesTheSavesAndStartsLevel1Fresh()
    {
        StartScreen();
        // A main save, a save under scene index 3 and a later tutorial stage are written first, so
        // the asserts show that StartNewGame wipes all of them and sets the stage back to 1.
        SaveSystem.Save(new SaveData { Lives = 2, Score = 40 });
        SaveSystem.SaveScene(new SceneData(), 3);
        PlayerPrefs.SetInt("TutorialStage", 3);
        GameManager.Instance.StartNewGame();
        Assert.Equal(("Level1", 1), (Engine.ActiveScene, PlayerPrefs.GetInt("TutorialStage")));
        Assert.Empty(Directory.GetFiles(Saves, "*.dat"));
        Assert.True(Music.isPlaying);
        Assert.Same(Game.LevelTheme, Music.clip);
        var player = Find<PlayerTracker>();
        // A fresh player starts with 5 lives and a score of 0.
        Assert.Equal((5, 0), (player.Lives, player.Score));
    }

    [Fact]
    public void LoadingASceneResetsTimeAndHandlersAndSetsTheMusic()
    {
        StartScreen();
        foreach (Scenes scene in Enum.GetValues(typeof(Scenes)))
        {
            // The time scale is frozen before each load, so the 1f in the assert proves that Load
            // sets it back to 1.
            Time.timeScale = 0;
            int heard = 0;
            // Each pass subscribes a new counter before the load. A count of 0 after GivePoints
            // shows that the load dropped it along with every other handler.
            EventManager.Instance.OnGivePoints += (sender, e) => heard++;
            SceneLoader.Instance.Load(scene);
            EventManager.Instance.GivePoints(this, new ValueEventArgs<int>(1));
            Assert.Equal((scene.ToString(), 1f, 0), (Engine.ActiveScene, Time.timeScale, heard));
            Assert.Same(scene == Scenes.StartScene ? Game.MenuTheme : Game.LevelTheme, Music.clip);
            if (scene == Scenes.Level1)
            {
                var canvas = SceneLoader.Instance.transition.gameObject;
                // The transition canvas is still shown 1.1 s after Level1 loads and is hidden by
                // 1.3 s.
                Engine.Run(1.1f);
                Assert.True(canvas.activeSelf);
                Engine.Run(0.2f);
                Assert.False(canvas.activeSelf);
            }
        }
        // Level2 kept the level music playing from where Level1 started it.
        Assert.True(Music.time > 1.2f);
    }

    [Fact]
    public void ClearAllHandlersDropsEverySubscriber()
    {
        var events = EventManager.Instance;
        int heard = 0;
        events.OnGivePoints += (sender, e) => heard++;
        events.OnObjectDestroyed += (sender, e) => heard++;
        events.OnSayMessage += (sender, e) => heard++;
        events.OnSayNarative += (sender, e) => heard++;
        events.ClearAllHandlers();
        events.GivePoints(this, new ValueEventArgs<int>(1));
        events.ObjectDestroyed(this, new ValueEventArgs<string>("1-1"));
        events.SayMessage(this, new MessageEventArgs("Hi", null));
        events.SayNarative(this, new MessageEventArgs("Hi", null));
        Assert.Equal(0, heard);
    }

    [Fact]
    public void ContinueRestoresTheSavedGameAlsoAfterARestart()
    {
        var player = NewGame();
        // Picking up the cherry gives the score of 2 checked after the restore. The 1.1 s run lets
        // the cherry be destroyed and its id recorded.
        Enter(Find<Collectable>(), player);
        Engine.Run(1.1f);
        player.transform.position = new Vector3(7, 2);
        player.transform.eulerAngles = new Vector3(0, 0, 30);
        player.Lives = 3;
        player.LastCheckpointX = 8;
        GameManager.Instance.SaveAndQuit();

        // Resetting the engine between saving and loading makes the restore depend on the files
        // alone, not on objects left alive.
        Engine.Reset();
        StartScreen();
        Find<LoadScreenManager>().LoadGame();
        player = Find<PlayerTracker>();
        var at = player.transform;
        Assert.Equal(("Level1", 7f, 2f, 30f), (Engine.ActiveScene, at.position.x, at.position.y, at.eulerAngles.z));
        Assert.Equal((2, 3, 8f), (player.Score, player.Lives, player.LastCheckpointX));
        // The cherry's recorded id keeps it out of the rebuilt Level1.
        Assert.Null(Find<Collectable>());
    }

    [Fact]
    public void SaveAndQuitKeepsTheGameAndClearAndQuitWipesIt()
    {
        var player = NewGame();
        player.transform.position = new Vector3(4, 1);
        GameManager.Instance.SaveAndQuit();
        // Level1's scene save sits under index 2, and the first Position entry holds the player's
        // x of 4.
        Assert.Equal(("StartScene", 4f), (Engine.ActiveScene, SaveSystem.LoadScene(2).Position[0]));
        Assert.Same(Game.MenuTheme, Music.clip);

        Find<LoadScreenManager>().LoadGame();
        // Loading again and then clearing goes back to the start screen with no .dat file left.
        GameManager.Instance.ClearAndQuit();
        Assert.Equal("StartScene", Engine.ActiveScene);
        Assert.Empty(Directory.GetFiles(Saves, "*.dat"));
        Assert.Same(Game.MenuTheme, Music.clip);
    }
}
