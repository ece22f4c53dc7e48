// Stand-in for the Unity engine, not Unity itself: only the types and members that the game's scripts
// call, and a frame loop (Engine) that the start drives as Unity's player loop would. Nothing is drawn
// and no physics runs: contacts come from the start, and a Rigidbody2D only keeps its isKinematic flag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: the loaded objects, the scene builders, the touch, and one frame at a time.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneName;
        internal static int frame, pressFrame;
        internal static double time;
        internal static bool held;
        static readonly List<Func<bool>> ticks = new List<Func<bool>>();

        /// <summary>Runs the tick on every frame from the next one on, until it returns false.</summary>
        internal static void EveryFrame(Func<bool> tick) => ticks.Add(tick);

        /// <summary>The screen touched (true) or let go (false).</summary>
        public static void Touch(bool down)
        {
            if (down && !held)
            {
                pressFrame = frame;
            }
            held = down;
        }

        /// <summary>Ticks, then Start for each new script, then Update for each started one.</summary>
        public static void Frame()
        {
            time += Time.deltaTime;
            foreach (var tick in ticks.ToArray())
            {
                if (!Run(tick))
                {
                    ticks.Remove(tick);
                }
            }
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in Scripts().Where(s => s.started))
            {
                Call(script, "Update");
            }
            frame++;
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls the script's method of that name, if it has one and its object is live.</summary>
        internal static bool Call(MonoBehaviour script, string method, params object[] args)
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found == null || script.gameObject.destroyed || !script.gameObject.activeSelf)
            {
                return false;
            }
            Run(() =>
            {
                found.Invoke(script, found.GetParameters().Length == 0 ? null : args);
                return true;
            });
            return true;
        }

        /// <summary>As in Unity, an exception is written out and the loop goes on.</summary>
        static bool Run(Func<bool> step)
        {
            try
            {
                return step();
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return false;
            }
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components.Skip(1))
            {
                // Unity's Instantiate also copies child objects and points references inside the
                // copied object at the copy. In this stub, each component is a shallow copy whose
                // fields still refer to what the original's did, and no children are copied.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script)
                {
                    script.started = false;
                }
                copy.components.Add(clone);
            }
            Engine.objects.Add(copy);
            return copy;
        }

        /// <summary>
        /// Unity removes a destroyed object only after the current frame's updates; this stub flags
        /// the object and takes it out of Engine.objects at once.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            Engine.objects.Remove(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        /// <summary>
        /// Unlike Unity, changing the flag here calls no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method of that name on each script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                received |= Engine.Call(script, methodName, value);
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
        public Transform parent;

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }

        public void SetParent(Transform p)
        {
            parent = p;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs to the first yield now, then goes on each frame while the object is live.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            double resumeAt = 0;
            bool Step()
            {
                if (!routine.MoveNext())
                {
                    return false;
                }
                resumeAt = Engine.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
                return true;
            }
            if (Step())
            {
                Engine.EveryFrame(() => !gameObject.destroyed && gameObject.activeSelf && (Engine.time < resumeAt - 1e-6 || Step()));
            }
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;

        public override string ToString() => name + (isKinematic ? " (kinematic)" : " (dynamic)");
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        /// <summary>
        /// In Unity, isPlaying turns false when the clip ends; in this stub it stays true once set.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public override string ToString() => name + (isPlaying ? " (playing)" : "");
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public override string ToString() => name + (isPlaying ? " (playing)" : "");
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    public static class Input
    {
        /// <summary>
        /// This stub ignores the button argument, so every button reads as the one touch; Unity
        /// tells the buttons apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => Engine.held && Engine.pressFrame == Engine.frame;
        public static bool GetMouseButton(int button) => Engine.held;
    }

    public static class Time
    {
        /// <summary>
        /// In Unity, deltaTime is the measured length of the last frame; this stub fixes it at 0.1
        /// s, so ten frames make one second.
        /// </summary>
        public static float deltaTime => 0.1f;
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Ints kept in a file in the working folder, read at the first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll() => values.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        /// <summary>Takes out what was not kept and builds the scene again; statics keep their values.</summary>
        public static void LoadScene(string sceneName)
        {
            // Unity finishes a LoadScene in the next frame; this stub clears and rebuilds the
            // scene at once, inside the calling frame.
            foreach (var obj in Engine.objects.Where(o => !o.kept).ToList())
            {
                Object.Destroy(obj);
            }
            Engine.sceneName = sceneName;
            Engine.scenes[sceneName]();
        }
    }
}

namespace TMPro
{
    /// <summary>The scripts name TextMesh Pro's namespace but use none of its types.</summary>
    internal static class TextMeshPro
    {
    }
}
