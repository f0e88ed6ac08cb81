// Stand-in for the Unity engine (UnityEngine), not the engine itself: only the members that the
// game's scripts call, plus Engine, the small host part that keeps the scene list, lays out a
// scene by name, loads it and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public string name;
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// A script added here gets no Awake or OnEnable, unlike Unity, which calls them at once on
        /// an active object. This stub wakes the script only on a scene load or when its object
        /// becomes active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Scripts of this object and its children that become active get Awake (the first time)
        /// and OnEnable; those that become inactive lose their coroutines.
        /// </summary>
        public void SetActive(bool value) {
            if (value == activeSelf) {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(transform, tree);
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            activeSelf = value;
            Engine.Print(name + (value ? " shown" : " hidden"));
            // In this stub, scripts that become inactive get no OnDisable, unlike Unity, which
            // calls it.
            for (int i = 0; i < tree.Count; i++) {
                if (before[i] != tree[i].activeInHierarchy) {
                    Engine.Switched(tree[i], !before[i]);
                }
            }
        }

        static void Collect(Transform t, List<GameObject> tree) {
            tree.Add(t.gameObject);
            foreach (Transform child in t.children) {
                Collect(child, tree);
            }
        }

        public static GameObject Find(string name) {
            return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value) {
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
                received |= Engine.Send(script, methodName, value, out _);
            }
            if (!received) {
                Console.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs at once up to the first yield; WaitForSeconds then waits scaled time.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Routines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName, object value = null) {
            Engine.Send(this, methodName, value, out object routine);
            return StartCoroutine((IEnumerator)routine);
        }

        public void Invoke(string methodName, float time) {
            StartCoroutine(Later(methodName, time));
        }

        IEnumerator Later(string methodName, float time) {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName, null, out _);
        }
    }

    public class Transform : Component {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localEulerAngles;

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform FindChild(string name) {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero {
            get { return new Vector3(0.0f, 0.0f, 0.0f); }
        }

        public float magnitude {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }
    }

    public struct Color {
        public float r, g, b, a;
        public static readonly Color black = new Color { a = 1 };
    }

    public static class Time {
        public static float time {
            get { return (float)Engine.Now; }
        }

        public static float timeScale = 1.0f;
    }

    public class WaitForSeconds {
        public readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double due;
        internal bool dead;
    }

    public static class Mathf {
        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Random {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) {
            return generator.Next(min, max);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) {
            values[key] = value;
        }

        public static void DeleteAll() {
            values.Clear();
        }
    }

    public static class Screen {
        /// <summary>
        /// This only prints, unlike Unity, which changes the resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) {
            Engine.Print("Screen: " + width + "x" + height + (fullscreen ? " full screen" : ""));
        }
    }

    public static class Application {
        /// <summary>
        /// This prints the address instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url) {
            Engine.Print("OpenURL: " + url);
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component {
    }

    public class Animator : Behaviour {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetInteger(string name, int value) {
            integers[name] = value;
        }

        public int GetInteger(string name) {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }

        public void SetTrigger(string name) {
            triggers.Add(name);
        }

        /// <summary>
        /// Here a trigger that has been set stays set for good, unlike Unity, where a transition
        /// that uses it resets it.
        /// </summary>
        public bool GetBool(string name) {
            return triggers.Contains(name);
        }
    }

    public class Sprite : Object {
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }

    public class SpaceAttribute : Attribute {
    }

    public class HideInInspector : Attribute {
    }

    /// <summary>
    /// The host part: the scenes by build index, the host's callback that lays a scene out by
    /// name, and the frames. A frame is 0.02 s of real time: Start of new scripts, FixedUpdate
    /// (not while Time.timeScale is 0), Update, then the coroutines whose wait is over, then a
    /// scene load asked for during the frame.
    /// </summary>
    public static class Engine {
        public const float FrameTime = 0.02f;
        public static string[] Scenes;
        public static Action<string> Layout;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static double Now;
        internal static int Active;
        internal static int Pending = -1;
        static bool loading;

        /// <summary>Prints what happens in a scene, after the scene's time; nothing while it is laid out.</summary>
        internal static void Print(string line) {
            if (!loading) {
                Console.WriteLine(Now.ToString("0.00", CultureInfo.InvariantCulture) + " s: " + line);
            }
        }

        /// <summary>Drops the scene's objects and coroutines, lays out the new scene, then Awake and OnEnable for each active script.</summary>
        public static void Load(int buildIndex) {
            Pending = -1;
            Objects.Clear();
            Routines.Clear();
            Active = buildIndex;
            loading = true;
            Layout(Scenes[buildIndex]);
            loading = false;
            Print("Scene loaded: " + buildIndex + " " + Scenes[buildIndex]);
            foreach (GameObject g in Objects.ToList()) {
                foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().ToList()) {
                    if (g.activeInHierarchy && !script.awoken) {
                        Wake(script);
                    }
                }
            }
        }

        public static void Run(float seconds) {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) {
                Frame();
            }
        }

        public static void Frame() {
            Now += FrameTime * Time.timeScale;
            foreach (MonoBehaviour script in Live()) {
                if (!script.started) {
                    script.started = true;
                    Send(script, "Start", null, out _);
                }
            }
            if (Time.timeScale > 0) {
                // FixedUpdate runs once a frame for any Time.timeScale above 0. In Unity the fixed
                // step is counted in scaled time, so a scale of 0.5 halves the calls.
                foreach (MonoBehaviour script in Live()) {
                    Send(script, "FixedUpdate", null, out _);
                }
            }
            foreach (MonoBehaviour script in Live()) {
                Send(script, "Update", null, out _);
            }
            foreach (Coroutine coroutine in Routines.ToList()) {
                if (!coroutine.dead && Now >= coroutine.due - 1e-6) {
                    Step(coroutine);
                }
            }
            Routines.RemoveAll(c => c.dead);
            if (Pending >= 0) {
                Load(Pending);
            }
        }

        static List<MonoBehaviour> Live() {
            return Objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(s => s.enabled && s.awoken).ToList();
        }

        internal static void Step(Coroutine coroutine) {
            if (!coroutine.routine.MoveNext()) {
                coroutine.dead = true;
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.due = Now + (wait != null ? wait.seconds : 0);
        }

        static void Wake(MonoBehaviour script) {
            script.awoken = true;
            Send(script, "Awake", null, out _);
            if (script.enabled) {
                Send(script, "OnEnable", null, out _);
            }
        }

        internal static void Switched(GameObject g, bool active) {
            if (loading) {
                return;
            }
            foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().ToList()) {
                if (!active) {
                    Routines.ForEach(c => c.dead |= c.owner == script);
                } else if (!script.awoken) {
                    Wake(script);
                } else if (script.enabled) {
                    Send(script, "OnEnable", null, out _);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name, private ones too, with the value when it takes one.
        /// False when the script has no such method.
        /// </summary>
        internal static bool Send(object target, string methodName, object value, out object result) {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            result = method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
                method.GetParameters().Length == 0 ? null : new[] { value }, null);
            return method != null;
        }
    }
}
