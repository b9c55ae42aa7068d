// Stand-in for the Unity engine: objects, components, the transform hierarchy, the script
// lifecycle, scene loading, time, input, logging and saved prefs. Only what the game's scripts
// and its start program use; the start program drives it through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Clone(null);
            Engine.Awaken(copy);
            return copy;
        }

        public static Component FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.scene)
            {
                if (go.activeInHierarchy)
                {
                    Component c = go.components.FirstOrDefault(type.IsInstanceOfType);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public override string ToString()
        {
            // Here ToString gives only the name, unlike Unity, which adds the type in parentheses.
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform = new Transform());
            Engine.scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // This stub never sends OnEnable or OnDisable when activity changes, as Unity does. It
            // only awakens scripts that have not had Awake.
            if (!was)
            {
                Engine.Awaken(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Awaken(this);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            return GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        // A copy of this object, its components and its children, as Instantiate makes it.
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Skip(1))
            {
                // MemberwiseClone keeps every reference the original held. Unity's Instantiate
                // instead redirects references within the copied hierarchy to the copies.
                copy.Attach(c.Copy());
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        // Calls the script's message method, if it has one; an exception is logged and play goes on.
        internal void Call(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    /// <summary>
    /// The engine's part for the start program: levels to load, frames to run, keys and the
    /// trigger and collision messages that physics would send.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly List<(GameObject who, Collider trigger)> contacts = new List<(GameObject, Collider)>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool loaded;

        public static void AddLevel(int level, Action build)
        {
            levels[level] = build;
        }

        // The new scene is built whole before any Awake, as a scene file is.
        internal static void Load(int level)
        {
            scene.ForEach(go => go.destroyed = true);
            scene.Clear();
            contacts.Clear();
            loaded = false;
            Application.loadedLevel = level;
            levels[level]();
            loaded = true;
            foreach (GameObject go in scene.Where(go => go.transform.parent == null).ToArray())
            {
                Awaken(go);
            }
        }

        // Awake on each script of an active object, and of its children, that has not had it.
        internal static void Awaken(GameObject go)
        {
            if (!loaded || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Frame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            Input.down = pressed;
            pressed = new HashSet<KeyCode>();
            MonoBehaviour[] live = scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in live.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                b.Call("Start");
            }
            // Physics steps only while time runs.
            if (Time.deltaTime > 0)
            {
                // In this stub trigger contacts exist only when the start program registers them
                // through Enter. Unity detects overlaps of colliders by itself.
                foreach (var (who, trigger) in contacts.ToArray())
                {
                    if (who.activeInHierarchy && trigger.gameObject.activeInHierarchy)
                    {
                        Send(who, "OnTriggerStay", trigger);
                    }
                }
                foreach (Rigidbody body in scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody>()).ToArray())
                {
                    body.Step(Time.deltaTime);
                }
            }
            foreach (MonoBehaviour b in live.Where(b => b.started && Runs(b)))
            {
                // Frame calls only Start, OnTriggerStay and Update. Unlike Unity, it never calls
                // FixedUpdate or LateUpdate.
                b.Call("Update");
            }
            Input.down.Clear();
        }

        static bool Runs(MonoBehaviour b)
        {
            return b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
        }

        public static void Send(GameObject who, string message, object arg)
        {
            foreach (MonoBehaviour b in who.components.OfType<MonoBehaviour>().ToArray())
            {
                b.Call(message, arg);
            }
        }

        public static void Enter(GameObject who, Collider trigger)
        {
            contacts.Add((who, trigger));
            Send(who, "OnTriggerEnter", trigger);
        }

        public static bool Exit(GameObject who, Collider trigger)
        {
            if (!contacts.Remove((who, trigger)))
            {
                return false;
            }
            Send(who, "OnTriggerExit", trigger);
            return true;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Log(exception.GetType().Name + ": " + exception.Message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Int prefs by key; Save writes them to PlayerPrefs.txt in the working directory, which is
    /// read back at the next start.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    // Values are kept as ints in a text file. Unity also stores floats and strings
                    // in the platform's own storage.
                    values = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            // The scene is rebuilt at once, inside this call. In Unity, LoadScene only takes
            // effect on the next frame.
            Engine.Load(sceneBuildIndex);
        }
    }
}
