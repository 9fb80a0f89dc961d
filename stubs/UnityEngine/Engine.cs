// Stand-in for the Unity engine (not the engine): the loop that a host (the example or a test) drives.
// It holds the scene objects, sends the scripts their messages by name, runs coroutines, loads the
// scene content that the host registers, and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Builders of each scene's content, by scene name; a name with none gives an empty scene.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static string ActiveScene { get; private set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int Frame;
            public float WakeAt;
        }

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<Component> waking;
        private static int frame;

        /// <summary>
        /// An asset such as a prefab: not in the scene, its scripts never run; Instantiate makes live
        /// copies of it.
        /// </summary>
        public static GameObject Asset(string name)
        {
            var asset = new GameObject(name) { asset = true };
            Objects.Remove(asset);
            return asset;
        }

        public static void Run(float seconds, float step = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
            {
                Step(step);
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate and the physics step (not while time is stopped), Update,
        /// coroutines, LateUpdate.
        /// </summary>
        public static void Step(float step = 0.02f)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (var script in Scripts())
            {
                if (!script.started && Runs(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                {
                    body.Simulate(Time.deltaTime);
                }
            }
            Send("Update");
            foreach (var routine in routines.ToArray())
            {
                if (routine.Frame < frame && Time.time >= routine.WakeAt && routine.Owner.gameObject.activeSelf)
                {
                    Resume(routine);
                }
            }
            Send("LateUpdate");
            foreach (var source in Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
            {
                source.time += step;
            }
        }

        /// <summary>
        /// As when the game is started again: every object is gone, without messages, and the stored
        /// preferences are read anew from their file.
        /// </summary>
        public static void Reset()
        {
            foreach (var obj in Objects.ToArray())
            {
                Destroy(obj, false);
            }
            routines.Clear();
            ActiveScene = null;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.loadedFrom = null;
        }

        internal static GameObject[] Live() => Objects.Where(g => g.activeSelf).ToArray();

        private static MonoBehaviour[] Scripts() => Object.FindObjectsOfType<MonoBehaviour>();

        private static bool Runs(MonoBehaviour script) =>
            !script.destroyed && script.awoken && script.enabled && script.gameObject.activeSelf;

        private static void Send(string message)
        {
            foreach (var script in Scripts())
            {
                if (script.started && Runs(script))
                {
                    Call(script, message);
                }
            }
        }

        internal static void Call(Component target, string message, object value = null)
        {
            if (target.destroyed)
            {
                return;
            }
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException, $"{key.Item1.Name}.{message}");
            }
        }

        private static void Log(Exception e, string where) =>
            Console.Error.WriteLine($"{e.GetType().Name} in {where}: {e.Message}");

        /// <summary>
        /// Awake runs when a component is added to an active object, when its object is first
        /// switched on, and for a scene's objects once all of them are built.
        /// </summary>
        internal static void Awaken(Component component)
        {
            var obj = component.gameObject;
            if (component.awoken || component.destroyed || obj.asset || !obj.activeSelf)
            {
                return;
            }
            if (waking != null)
            {
                waking.Add(component);
                return;
            }
            component.awoken = true;
            Call(component, "Awake");
        }

        internal static void Load(string scene)
        {
            foreach (var obj in Objects.ToArray())
            {
                if (!obj.persistent)
                {
                    Destroy(obj, true);
                }
            }
            ActiveScene = scene;
            waking = new List<Component>();
            if (Scenes.TryGetValue(scene, out var build))
            {
                build();
            }
            var built = waking;
            waking = null;
            built.ForEach(Awaken);
        }

        internal static void Destroy(Object target, bool message)
        {
            if (target is null || target.destroyed)
            {
                return;
            }
            if (target is GameObject obj)
            {
                Objects.Remove(obj);
                obj.destroyed = true;
                foreach (var component in obj.components.ToArray())
                {
                    End(component, message);
                }
            }
            else if (target is Component component)
            {
                End(component, message);
                component.gameObject.components.Remove(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void End(Component component, bool message)
        {
            if (message)
            {
                Call(component, "OnDestroy");
            }
            component.destroyed = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Resume(new Routine { Owner = owner, Body = body });

        private static void Resume(Routine routine)
        {
            routines.Remove(routine);
            bool more;
            try
            {
                more = !routine.Owner.destroyed && routine.Body.MoveNext();
            }
            catch (Exception e)
            {
                Log(e, $"a coroutine of {routine.Owner.GetType().Name}");
                return;
            }
            if (more && !routine.Owner.destroyed)
            {
                routine.Frame = frame;
                routine.WakeAt = routine.Body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                routines.Add(routine);
            }
        }

        /// <summary>
        /// Copies the object with its components and their fields; a field that points at the
        /// original or one of its components points at the copy's. The copy wakes at once.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
            var parts = source.components;
            foreach (var part in parts.Skip(1))
            {
                copy.Attach((Component)Activator.CreateInstance(part.GetType()));
            }
            for (int i = 0; i < parts.Count; i++)
            {
                for (var type = parts[i].GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(parts[i]);
                        if (ReferenceEquals(value, source))
                        {
                            value = copy;
                        }
                        else if (value is Component own && ReferenceEquals(own.owner, source))
                        {
                            value = copy.components[parts.IndexOf(own)];
                        }
                        field.SetValue(copy.components[i], value);
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.components.ToList().ForEach(Awaken);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[parts.IndexOf((Component)(Object)original)];
        }
    }
}
