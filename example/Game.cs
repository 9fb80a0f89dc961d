// The engine's part, on the stand-in in stubs/UnityEngine: builds the objects that StartScene and Level1
// would hold (the scenes themselves are not written) and plays a few seconds of the game. Missing art
// is a blank placeholder: a sprite with a size, a clip with a length.
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.Collectables;
using Assets.Scripts.Enemies;
using Assets.Scripts.NPCs;
using Assets.Scripts.Persistence;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Public clips are blank placeholders that only carry a name and a length in seconds, so the
    /// SoundManager fields and the Collectable's sound get real AudioClip objects to hold.
    /// </summary>
    public static readonly AudioClip MenuTheme = new AudioClip { name = "MenuTheme", length = 95 };
    public static readonly AudioClip LevelTheme = new AudioClip { name = "LevelTheme", length = 140 };
    public static readonly AudioClip Birds = new AudioClip { name = "Birds", length = 30 };
    public static readonly AudioClip Pop = new AudioClip { name = "Pop", length = 0.5f };
    /// <summary>
    /// A sprite with a 20 by 10 size and no image; the Background object is its only user.
    /// </summary>
    private static readonly Sprite Hills = new Sprite { bounds = new Bounds { size = new Vector3(20, 10) } };
    /// <summary>
    /// Engine.Asset takes the object out of the scene list, so the Sparkle particle system lives on
    /// an asset whose scripts never run.
    /// </summary>
    private static readonly ParticleSystem Sparkle = Engine.Asset("Sparkle").AddComponent<ParticleSystem>();
    /// <summary>
    /// The leaf prefab is built during static initialisation, before Main and Register run, because
    /// Engine.Asset needs no loaded scene.
    /// </summary>
    private static readonly GameObject Leaf = LeafPrefab();

    public static void Register()
    {
        Engine.Scenes["StartScene"] = StartScene;
        Engine.Scenes["Level1"] = Level1;
    }

    private static GameObject LeafPrefab()
    {
        var leaf = Engine.Asset("Leaf");
        // The Bullet's rb points at a component of the same object, so Engine.Instantiate remaps
        // it and each leaf copy moves its own Rigidbody2D.
        leaf.AddComponent<Bullet>().rb = leaf.AddComponent<Rigidbody2D>();
        leaf.AddComponent<BoxCollider2D>();
        return leaf;
    }

    /// <summary>
    /// The tag is set in the initializer, before any component is added, because Camera.main and
    /// scripts that compare tags read it.
    /// </summary>
    private static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y);
        return obj;
    }

    /// <summary>
    /// Inside a scene builder, Engine.Load defers Awake until the builder returns, so fields
    /// assigned after AddComponent are already set when Awake runs.
    /// </summary>
    private static T Make<T>(string name, float x = 0, float y = 0) where T : Component, new() =>
        Make(name, x, y).AddComponent<T>();

    /// <summary>
    /// The box collider is what Touch looks for, so only objects made here or given a Collider2D
    /// can be entered as triggers.
    /// </summary>
    private static T Trigger<T>(string name, float x, float y = 0) where T : Component, new()
    {
        var script = Make<T>(name, x, y);
        script.gameObject.AddComponent<BoxCollider2D>();
        return script;
    }

    /// <summary>
    /// Panels start inactive, and Engine.Awaken skips inactive objects, so the Text and Image added
    /// to them wake only when the panel is switched on.
    /// </summary>
    private static GameObject Panel(string name)
    {
        var panel = Make(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Music is scaled by 0.6 and ambience by 0.5. Both scenes call this, so each scene builds its
    /// own SoundManager object.
    /// </summary>
    private static SoundManager Sound()
    {
        var sound = Make<SoundManager>("SoundManager");
        sound.MusicVolumeModifier = 0.6f;
        sound.AmbientVolumeModifier = 0.5f;
        sound.BackgroundMenu = MenuTheme;
        sound.Background = LevelTheme;
        sound.Ambience = Birds;
        return sound;
    }

    /// <summary>
    /// The SceneLoader and its TransitionCanvas animator sit on separate objects, and the
    /// LoadScreenManager only holds a reference to the loader.
    /// </summary>
    private static LoadScreenManager Loader()
    {
        var loader = Make<SceneLoader>("SceneLoader");
        loader.transition = Make<Animator>("TransitionCanvas");
        var load = Make<LoadScreenManager>("LoadScreenManager");
        load.SceneLoader = loader;
        return load;
    }

    private static void StartScene()
    {
        var sound = Sound();
        sound.MasterVolume = Make<Slider>("MasterVolume");
        sound.MusicVolume = Make<Slider>("MusicVolume");
        sound.EffectsVolume = Make<Slider>("EffectsVolume");
        sound.BackgroundVolume = Make<Slider>("BackgroundVolume");
        sound.EffectsButton = Make("EffectsOn");
        sound.MusicButton = Make("MusicOn");
        // Only the SceneLoader goes to the GameManager, but the LoadScreenManager object from
        // Loader stays in the scene, and Main finds it there to continue a saved game.
        Make<GameManager>("GameManager").SceneLoader = Loader().SceneLoader;
    }

    private static void Level1()
    {
        // The MainCamera tag is what Camera.main searches for, and Physics moves this camera every
        // frame.
        Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>();
        // Ground has no collider. Physics keeps the floor at y = 0 itself and finds this object by
        // name only to pass it in collision messages.
        Make("Ground", 0, -1);
        var load = Loader();

        // Physics finds the player by the name "Player", and Touch sends the player's
        // BoxCollider2D to whatever it enters.
        var player = Make("Player", 0, 0, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<PlayerController>().animator = player.AddComponent<Animator>();
        var weapon = player.AddComponent<Weapon>();
        // The fire point is a separate object one unit to the right; Physics repositions it every
        // frame.
        weapon.firePoint = Make("FirePoint", 1).transform;
        weapon.leafPrefab = Leaf;
        var tracker = player.AddComponent<PlayerTracker>();
        tracker.ScoreText = Make<Text>("Score");
        tracker.LoadScreenManager = load;

        var cherry = Trigger<Collectable>("Cherry", 3);
        cherry.Particle = Sparkle;
        cherry.DestroyDelay = 1;
        cherry.CollectedSound = new SoundClip { Clip = Pop, LocalVolume = 0.5f, AudioType = SoundType.Effects };
        var persistence = player.AddComponent<PlayerPersistence>();
        persistence.Player = tracker;
        // The cherry is the only object whose state PlayerPersistence tracks here.
        persistence.TrackedObjects = new[] { cherry.gameObject.AddComponent<PersistentID>() };

        // The trigger x positions are 1 for Narrative, 3 for Cherry, 6 for Granny, 8 for
        // Checkpoint, 12 for LittleFly and 40 for Gates. LittleFly also sits at y = 3.
        Trigger<Narrative>("Narrative", 1).NarrativeNr = 1;
        Trigger<NPC>("Granny", 6);
        var checkpoint = Trigger<Checkpoint>("Checkpoint", 8);
        checkpoint.Light = Make("CheckpointLight", 8, 1);
        checkpoint.SpotLight = Make("CheckpointSpotLight", 8, 2);
        Trigger<LittleFly>("LittleFly", 12, 3);
        var gates = Trigger<Gates>("Gates", 40);
        gates.SceneLoader = load.SceneLoader;
        gates.Scene = Scenes.Level2;

        Make<DayNightCycle>("DayNightCycle").GlobalLight = Make<Light2D>("GlobalLight");
        var background = Make("Background");
        background.AddComponent<SpriteRenderer>().sprite = Hills;
        background.AddComponent<Tiling>().reverseScale = true;
        // Five hearts get LiveNr 1 to 5, each with its own full and empty image object.
        for (int i = 1; i <= 5; i++)
        {
            var heart = Make<HealthBar>("Heart" + i);
            heart.Player = tracker;
            heart.LiveNr = i;
            heart.FullImage = Make("FullHeart" + i);
            heart.EmptyImage = Make("EmptyHeart" + i);
        }

        var messages = Make<MessageHandler>("MessageHandler");
        messages.MessagePanel = Panel("MessagePanel");
        // The text and image go on the panel itself, and Show reads them only while the panel is
        // active.
        messages.MessageText = messages.MessagePanel.AddComponent<Text>();
        messages.AvatarImage = messages.MessagePanel.AddComponent<Image>();
        var narration = Make<NarrativeHandler>("NarrativeHandler");
        narration.MessagePanel = Panel("NarrativePanel");
        narration.MessageText = narration.MessagePanel.AddComponent<Text>();

        var manager = Make<GameManager>("GameManager");
        manager.SceneLoader = load.SceneLoader;
        manager.PausePanelAnimator = Make<PausePanel>("PausePanel").gameObject.AddComponent<Animator>();
        manager.GameOverPanel = Panel("GameOverPanel");
        manager.Player = persistence;
        // The level's SoundManager is created last, after the GameManager.
        Sound();
    }

    public static void Main()
    {
        // Scenes must be registered before the first load, because Engine.Load builds an empty
        // scene for a name with no builder.
        Register();
        SceneManager.LoadScene("StartScene");
        // This step runs Start on the StartScene scripts, which woke when the builder returned.
        Engine.Step();
        Console.WriteLine($"Saves go to {Application.persistentDataPath}");
        if (SaveSystem.SceneSaveExists())
        {
            Console.WriteLine("Continue");
            Object.FindObjectOfType<LoadScreenManager>().LoadGame();
        }
        else
        {
            Console.WriteLine("New Game");
            GameManager.Instance.StartNewGame();
        }
        Show();

        // The game runs for 300 frames of 0.02 s each, about six seconds, with right held. Jump is
        // pressed at frame 25 (0.5 s) and Fire1 at frame 50 (1 s), and the state is printed every
        // 50 frames, six times in all.
        Input.SetAxis("Horizontal", 1);
        for (int frame = 1; frame <= 300; frame++)
        {
            if (frame == 25)
            {
                Input.Press("Jump");
            }
            if (frame == 50)
            {
                Input.Press("Fire1");
            }
            Engine.Step();
            // Physics runs after Engine.Step, so its gravity and landing changes take effect in
            // the next frame's Simulate.
            Physics();
            if (frame % 50 == 0)
            {
                Show();
            }
        }
        Input.SetAxis("Horizontal", 0);

        Console.WriteLine("Save & Quit");
        GameManager.Instance.SaveAndQuit();
        Engine.Step();
        Show();
    }

    /// <summary>
    /// Holds the player while grounded and is null while airborne, so the collision enter and exit
    /// messages go out once per landing and once per take-off.
    /// </summary>
    private static GameObject onGround;
    /// <summary>
    /// Pairs of mover and object that have already triggered. Nothing in the code removes an entry,
    /// so each pair fires at most once per run.
    /// </summary>
    private static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

    /// <summary>
    /// The engine's physics, as far as this level needs it: gravity, the ground at y = 0, and
    /// triggers entered when two colliders come within half a unit. The camera follows the player, and
    /// so does the fire point, its child in a scene (the stand-in has no transform hierarchy).
    /// </summary>
    private static void Physics()
    {
        var player = GameObject.Find("Player");
        var body = player.GetComponent<Rigidbody2D>();
        var p = player.transform.position;
        if (p.y > 0)
        {
            body.velocity = new Vector2(body.velocity.x, body.velocity.y - 9.81f * Time.deltaTime);
            if (onGround == player)
            {
                onGround = null;
                player.SendMessage("OnCollisionExit2D", new Collision2D(GameObject.Find("Ground")));
            }
        }
        else if (onGround != player)
        {
            // On landing, the player is snapped to y = 0 with its vertical speed cleared, and the
            // contact point half a unit below is reported to the scripts.
            body.velocity = new Vector2(body.velocity.x, 0);
            player.transform.position = new Vector3(p.x, 0);
            onGround = player;
            player.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("Ground"), new Vector2(p.x, -0.5f)));
        }
        // The camera follows only x; y stays 0 and z stays -10.
        Camera.main.transform.position = new Vector3(p.x, 0, -10);
        var firePoint = player.GetComponent<Weapon>().firePoint;
        // The fire point is kept one unit along the player's right, with the player's rotation.
        firePoint.position = player.transform.position + player.transform.right;
        firePoint.rotation = player.transform.rotation;
        Touch(player);
        foreach (var leaf in Object.FindObjectsOfType<Bullet>())
        {
            Touch(leaf.gameObject);
        }
    }

    private static void Touch(GameObject mover)
    {
        foreach (var other in Object.FindObjectsOfType<Collider2D>())
        {
            Vector3 a = mover.transform.position, b = other.transform.position;
            var obj = other.gameObject;
            // The match window is under 0.5 on x but under 1 on y. For example, the player at x
            // 2.6 and the cherry at x 3 differ by 0.4 and match. Add comes last, so a pair is
            // recorded only once it is in range.
            if (other.enabled && obj != mover && Math.Abs(a.x - b.x) < 0.5f && Math.Abs(a.y - b.y) < 1
                && touching.Add((mover, obj)))
            {
                // Both sides are told: the other object gets the mover's collider, and the mover
                // gets the other object's collider.
                obj.SendMessage("OnTriggerEnter2D", mover.GetComponent<Collider2D>());
                mover.SendMessage("OnTriggerEnter2D", other);
            }
        }
    }

    private static void Show()
    {
        // In StartScene there is no PlayerTracker, so the score, lives and position part of the
        // line is left out.
        var player = Object.FindObjectOfType<PlayerTracker>();
        var music = SoundManager.Instance.gameObject.GetComponent<AudioSource>();
        var message = Object.FindObjectOfType<MessageHandler>();
        var narrative = Object.FindObjectOfType<NarrativeHandler>();
        // The time is printed to one decimal in a field four characters wide. Messages show only
        // while their panel is active.
        Console.WriteLine($"{Time.time,4:F1}s {Engine.ActiveScene}: "
            + (player == null ? "" : $"score {player.Score}, lives {player.Lives}, at {player.transform.position}, ")
            + $"message \"{(message != null && message.MessagePanel.activeSelf ? message.MessageText.text : "")}\", "
            + $"narrative \"{(narrative != null && narrative.MessagePanel.activeSelf ? narrative.MessageText.text : "")}\", "
            + $"music {(music.isPlaying ? music.clip.name : "off")}");
    }
}
