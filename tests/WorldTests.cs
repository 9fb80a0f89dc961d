/*
 * Checks the day-night light, the background tiling and SaveSystem. The light test builds its own
 * objects, the tiling and destroyed-id tests run in a new game, and the save tests write and read
 * the test's save folder directly.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Events;
using Assets.Scripts.Persistence;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests : GameTest
{
    [Fact]
    public void TheGlobalLightFollowsTheSineWithinNightAndDay()
    {
        var cycle = new GameObject("DayNightCycle").AddComponent<DayNightCycle>();
        var light = cycle.GlobalLight = new GameObject("GlobalLight").AddComponent<Light2D>();
        cycle.DayCycleLength = 1;
        Engine.Run(0.2f);
        // At 0.2 s the light is 0.45 × sin 0.2 + 0.45 ≈ 0.539.
        Assert.Equal(0.45f * Mathf.Sin(0.2f) + 0.45f, light.intensity, 3);
        Engine.Run(1.4f);
        // At 1.6 s the sine gives about 0.9, which is held down to 0.7. At 4.7 s it gives about
        // 0.0, which is held up to 0.2.
        Assert.Equal(0.7f, light.intensity);
        Engine.Run(3.1f);
        Assert.Equal(0.2f, light.intensity);
    }

    [Fact]
    public void TheBackgroundTilesRightFirstMirroredThenLeft()
    {
        NewGame();
        var tiles = Object.FindObjectsOfType<Tiling>();
        Assert.Equal(2, tiles.Length);
        var (first, right) = (tiles[0], tiles[1]);
        // At the start there are two tiles: the original and its right copy at x 20, mirrored with
        // scale -1.
        Assert.Equal((20f, -1f), (right.transform.position.x, right.transform.localScale.x));
        Assert.True(first.hasARightSprite && right.hasALeftSprite && !first.hasALeftSprite);
        Engine.Step();
        // The next step adds a left copy at x -20, also mirrored, as the third tile.
        var left = Object.FindObjectsOfType<Tiling>()[2];
        Assert.Equal((-20f, -1f), (left.transform.position.x, left.transform.localScale.x));
        Assert.True(first.hasALeftSprite && left.hasARightSprite);
    }

    [Fact]
    public void SavesReadBackWhatWasWrittenAndClearRemovesThem()
    {
        SaveSystem.Save(new SaveData { Lives = 3, Score = 12, LastCheckpointX = 1.5f, LastCheckpointY = -2 });
        SaveSystem.SaveScene(new SceneData { Position = new float[] { 1, 2, 3 }, Rotation = 90, DeletedObjects = new List<string> { "3-0", null } }, 2);
        var data = SaveSystem.Load();
        Assert.Equal((3, 12, 1.5f, -2f), (data.Lives, data.Score, data.LastCheckpointX, data.LastCheckpointY));
        // The file length is pinned, so any change to how SaveData is written shows here.
        Assert.Equal(17, new FileInfo(Path.Combine(Saves, "save.dat")).Length);
        var scene = SaveSystem.LoadScene(2);
        Assert.Equal(new float[] { 1, 2, 3 }, scene.Position);
        Assert.Equal(90, scene.Rotation);
        // A null id reads back as an empty string.
        Assert.Equal(new[] { "3-0", "" }, scene.DeletedObjects);
        Assert.True(SaveSystem.SceneSaveExists(2) && !SaveSystem.SceneSaveExists(3));

        // Level1's scene save is index 2. After Clear, Load gives an object with 0 lives, not
        // null.
        SaveSystem.ClearScene(Scenes.Level1);
        SaveSystem.Clear();
        Assert.False(SaveSystem.SceneSaveExists(2));
        Assert.Equal(0, SaveSystem.Load().Lives);
        SaveSystem.Save(data);
        SaveSystem.SaveScene(scene, 3);
        SaveSystem.ClearAll();
        Assert.Empty(Directory.GetFiles(Saves, "*.dat"));
    }

    [Fact]
    public void EmptySavesAndMissingFilesReadBackAsTheyAre()
    {
        SaveSystem.SaveScene(new SceneData { Rotation = 5 }, 2);
        var scene = SaveSystem.LoadScene(2);
        // A null array stays null. A missing index such as 4 gives a SceneData with null fields
        // rather than null.
        Assert.Equal((null, 5f, null), (scene.Position, scene.Rotation, scene.DeletedObjects));
        var none = SaveSystem.LoadScene(4);
        Assert.Equal((null, null), (none.Position, none.DeletedObjects));
        SaveSystem.Save(null);
        Assert.Null(SaveSystem.Load());
    }

    [Fact]
    public void EachDestroyedIdIsSavedOnce()
    {
        NewGame();
        EventManager.Instance.ObjectDestroyed(this, new ValueEventArgs<string>("3-0"));
        // The same id reported twice is written to Level1's save, index 2, only once.
        EventManager.Instance.ObjectDestroyed(this, new ValueEventArgs<string>("3-0"));
        GameManager.Instance.SaveData();
        Assert.Equal(new[] { "3-0" }, SaveSystem.LoadScene(2).DeletedObjects);
    }
}
