// Stand-in for the Unity engine: only the members that the game's scripts, the start and the tests
// call. It keeps one scene of GameObjects, calls OnEnable and OnGUI by name as Unity does, and draws
// nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; true in a condition when it exists.
    /// </summary>
    public class Object
    {
        public string name;

        public static implicit operator bool(Object obj) => obj != null;

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = (original as GameObject).transform;
            return (T)Instantiate(original, source.position, source.rotation);
        }

        /// <summary>
        /// Clones a GameObject with its components into the scene, named "NAME(Clone)".
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
            foreach (Component component in source.components.Skip(1))
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    /// <summary>
    /// A part attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// A component that can be enabled.
    /// </summary>
    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Base of the game's scripts.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// An object of the scene; every one made is kept in <see cref="scene"/>.
    /// </summary>
    public class GameObject : Object
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling)
            {
                SendMessage("OnEnable");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the named method, public or private, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components)
            {
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }

        public static GameObject Find(string name) => scene.Find(obj => obj.activeInHierarchy && obj.name == name);

        public static GameObject FindWithTag(string tag) => scene.Find(obj => obj.activeInHierarchy && obj.tag == tag);
    }

    /// <summary>
    /// Position, rotation and parent of a GameObject; positions are kept local to the parent.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent = parent;
        }
    }

    /// <summary>
    /// A point or direction in space.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    /// <summary>
    /// A rotation, kept as its Euler angles in degrees.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    /// <summary>
    /// A screen rectangle.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector3 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    /// <summary>
    /// The device's screen.
    /// </summary>
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    /// <summary>
    /// Values for Screen.sleepTimeout.
    /// </summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// Immediate-mode GUI. Nothing is rendered: <see cref="drawn"/> keeps the textures drawn, and
    /// <see cref="tap"/> is a pending tap that the first button under it takes.
    /// </summary>
    public static class GUI
    {
        public static readonly List<Texture> drawn = new List<Texture>();
        public static Vector3? tap;

        public static void DrawTexture(Rect position, Texture image) => drawn.Add(image);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (tap is Vector3 point && position.Contains(point))
            {
                tap = null;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// How a GUI control looks.
    /// </summary>
    public class GUIStyle
    {
    }

    /// <summary>
    /// An image.
    /// </summary>
    public class Texture : Object
    {
    }

    /// <summary>
    /// The engine's log.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Stored strings; Save writes them to PlayerPrefs.txt in the working folder, which the next
    /// start reads back.
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> values = File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();

        public static void Save() => File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
    }

    /// <summary>
    /// The listener's master volume.
    /// </summary>
    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Plays a character's animations.
    /// </summary>
    public class Animator : Behaviour
    {
    }

    /// <summary>
    /// A set of animations an Animator plays.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A label of the UI.
    /// </summary>
    public class Text : Behaviour
    {
        public string text;
    }
}
