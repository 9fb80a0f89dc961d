/*
 * Checks play in Level1. Each test starts a new game and feeds the input state, or sends collision
 * and trigger messages to the player, the fly and the pickups. It then steps the engine and checks
 * velocities, animator values, lives, score, and objects that were spawned or destroyed.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.Collectables;
using Assets.Scripts.Enemies;
using Assets.Scripts.Persistence;
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : GameTest
{
    [Fact]
    public void PlayerRunsTurnsJumpsAndThrows()
    {
        var player = NewGame();
        var body = player.GetComponent<Rigidbody2D>();
        var animator = player.GetComponent<Animator>();
        Input.SetAxis("Horizontal", 1);
        // Holding the full right axis for 0.04 s gives an x velocity of 2 and a Speed of 1.
        Engine.Run(0.04f);
        Assert.Equal(2, body.velocity.x, 3);
        Assert.Equal(1, animator.GetFloat("Speed"));
        Input.SetAxis("Horizontal", -0.5f);
        Engine.Step();
        // A negative axis turns the player, so right.x becomes -1. Speed follows the axis's size,
        // 0.5, not its sign.
        Assert.Equal(-1, player.transform.right.x, 3);
        Assert.Equal(0.5f, animator.GetFloat("Speed"));

        // A contact with normal (0,-1) counts as ground, so the held jump gives an upward velocity
        // of 3.
        player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(null, new Vector2(0, -1)));
        // Leaving a wall while on the ground keeps the player grounded.
        var wall = new GameObject("Wall");
        player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(wall, new Vector2(1, 0)));
        player.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(wall));
        Input.Hold("Jump", true);
        Engine.Step();
        Assert.Equal(3, body.velocity.y, 3);
        Assert.False(animator.GetBool("Throw"));
        Input.Hold("Fire1", true);
        Engine.Step();
        Assert.True(animator.GetBool("Throw"));
    }

    [Fact]
    public void OnlyAContactBelowTheCentreIsGroundAndForceStopsAtMaxSpeed()
    {
        var player = NewGame();
        var body = player.GetComponent<Rigidbody2D>();
        // A sideways (1,0) contact is not ground, so the held jump adds nothing to y. After a
        // second of pushing right, x settles between 5 and 6.
        player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(null, new Vector2(1, 0)));
        Input.Hold("Jump", true);
        Input.SetAxis("Horizontal", 1);
        Engine.Run(1);
        Assert.Equal(0, body.velocity.y);
        Assert.InRange(body.velocity.x, 5, 6);
    }

    [Fact]
    public void EachFirePressThrowsOneLeafThatFliesUntilATrigger()
    {
        var player = NewGame();
        var firePoint = player.GetComponent<Weapon>().firePoint;
        firePoint.position = new Vector3(1, 2);
        firePoint.eulerAngles = new Vector3(0, 180, 0);
        // A single press is down for one frame only, so the 0.12 s run must produce exactly one
        // leaf.
        Input.Press("Fire1");
        Engine.Run(0.12f);
        var leaf = Assert.Single(Object.FindObjectsOfType<Bullet>()).transform.position;
        // The fire point at (1,2) is turned 180° about y. The leaf therefore flies left and is at
        // x -1 after 0.12 s, 2 units from where it started.
        Assert.Equal(-1, leaf.x, 3);
        Assert.Equal(2, leaf.y);
        Enter(Find<Bullet>(), player);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void APickupScoresOnceWithParticleAndSoundAndGoesAfterItsDelay()
    {
        var player = NewGame();
        var cherry = Find<Collectable>();
        Enter(cherry, player);
        // The second entry finds the cherry already taken, so the score stays 2 and only one Pop
        // source exists.
        Enter(cherry, player);
        Assert.Equal((2, "2"), (player.Score, player.ScoreText.text));
        Assert.NotNull(Find<ParticleSystem>());
        Assert.Single(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), a => a.clip == Game.Pop);
        // The cherry is still there at 0.9 s and is gone by 1.1 s.
        Engine.Run(0.9f);
        Assert.True(cherry != null);
        Engine.Run(0.2f);
        Assert.True(cherry == null);
    }

    [Fact]
    public void FlyDriftsNearHomeChasesThePlayerAndGoesHomeAfterAHit()
    {
        var player = NewGame();
        var fly = Find<LittleFly>().transform;
        // For 100 frames the fly stays in the box x 9 to 15, y 0 to 6.
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            Assert.True(fly.position.x >= 9 && fly.position.x <= 15 && fly.position.y >= 0 && fly.position.y <= 6);
        }
        player.transform.position = new Vector3(30, 3);
        // Entering the fly's trigger with the player at (30,3) makes it chase, so it passes x 20
        // within 0.5 s.
        Enter(fly, player);
        Engine.Run(0.5f);
        Assert.True(fly.position.x > 20);
        float hitAt = fly.position.x;
        // A hit takes a life (5 to 4), and within 0.2 s the fly is more than 5 units back toward
        // home.
        fly.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player.gameObject));
        Assert.Equal(4, player.Lives);
        Engine.Run(0.2f);
        Assert.True(fly.position.x < hitAt - 5);
    }

    [Fact]
    public void AFallCostsALifeAndRespawnsAtTheCheckpointAndTheLastLifeEndsTheGame()
    {
        var player = NewGame();
        player.LastCheckpointX = 8;
        // At y -31 the player has fallen. Within 0.04 s it has one life fewer and stands at (8,0),
        // taken from LastCheckpointX. The tracker is then looked up again.
        player.transform.position = new Vector3(5, -31);
        Engine.Run(0.04f);
        player = Find<PlayerTracker>();
        Assert.Equal((4, 8f, 0f), (player.Lives, player.transform.position.x, player.transform.position.y));
        // With 4 lives, the heart numbered 5 shows empty.
        var lastHeart = Object.FindObjectsOfType<HealthBar>().Single(h => h.LiveNr == 5);
        Assert.True(lastHeart.EmptyImage.activeSelf && !lastHeart.FullImage.activeSelf);

        player.Lives = 1;
        // Taking the last life opens the game-over panel and stops time.
        player.TakeHit();
        Assert.Equal((0, true, 0f), (player.Lives, GameManager.Instance.GameOverPanel.activeSelf, Time.timeScale));
    }

    [Fact]
    public void ACheckpointTakesTheRespawnPointAndSwitchesOff()
    {
        var player = NewGame();
        var checkpoint = Find<Checkpoint>();
        // The checkpoint sits at (8,0), which becomes the respawn point. Its lights and collider
        // are switched off.
        Enter(checkpoint, player);
        Assert.Equal((8f, 0f), (player.LastCheckpointX, player.LastCheckpointY));
        Assert.False(checkpoint.Light.activeSelf || checkpoint.SpotLight.activeSelf || checkpoint.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void AGateSavesAndLoadsItsSceneWithScoreAndLives()
    {
        // Level2 is built like Level1, so the gate has a scene to load. SceneIndex 3 is Level2's
        // index, and save index 2 holds Level1.
        Engine.Scenes["Level2"] = Engine.Scenes["Level1"];
        var player = NewGame();
        player.Score = 7;
        player.Lives = 3;
        Find<Gates>().OnCollisionEnter2D(new Collision2D(player.gameObject));
        Assert.Equal(("Level2", 3, true), (Engine.ActiveScene, PlayerPrefs.GetInt("SceneIndex"), SaveSystem.SceneSaveExists(2)));
        player = Find<PlayerTracker>();
        Assert.Equal((7, 3), (player.Score, player.Lives));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        NewGame();
        var animator = GameManager.Instance.PausePanelAnimator;
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.True(animator.GetBool("IsActive"));
        Assert.False(Music.isPlaying || Ambience.isPlaying);
        // Escape only opens the panel. Time stops when the panel's StopTime message arrives, sent
        // here by hand.
        animator.gameObject.SendMessage("StopTime");
        Assert.Equal(0, Time.timeScale);

        // A second Escape closes the panel, sets the time scale to 1 and resumes both sources.
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(animator.GetBool("IsActive"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Music.isPlaying && Ambience.isPlaying);
    }
}
