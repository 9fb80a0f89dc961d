// Stand-in for the Unity engine (not the engine): the built-in components that the scripts use. Nothing
// is drawn or heard: sprites, clips and lights only keep their values. The 2D body moves by its
// velocity, with no gravity and no collision solving.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            Engine.Live().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        private Vector2 force;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force) => this.force += force;

        /// <summary>
        /// The fixed step: force changes velocity (mass 1), and velocity moves the body.
        /// </summary>
        internal void Simulate(float step)
        {
            velocity += force * step;
            force = Vector2.zero;
            var p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * step, p.y + velocity.y * step, p.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>
    /// What a script is told of a collision: the other object and the contact points.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; }

        public Collision2D(GameObject other, params Vector2[] points)
        {
            gameObject = other;
            contacts = points.Select(p => new ContactPoint2D { point = p }).ToArray();
        }
    }

    /// <summary>
    /// Keeps its parameters; a trigger reads back as a bool that is on.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var value) ? value : 0;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetTrigger(string name) => SetBool(name, true);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Tells whether it plays and for how long (time, in seconds since Play).
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float time;
        private bool paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = true;
            paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }
    }

    public class ParticleSystem : Component
    {
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public class SliderEvent
        {
            private readonly List<Action<float>> listeners = new List<Action<float>>();

            public void AddListener(Action<float> call) => listeners.Add(call);

            internal void Invoke(float value) => listeners.ToList().ForEach(l => l(value));
        }

        private float value;

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// A new value, as a drag gives, tells the listeners.
        /// </summary>
        public float normalizedValue
        {
            get => value;
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
