// Stand-in for the Unity engine's scripting API (UnityEngine): the objects, components and services that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be cloned here; any other Object ends as null, whereas Unity's
        /// Instantiate copies any Object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (original as GameObject).Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }

        /// <summary>
        /// A component passed in adds null instead of being destroyed, unlike Unity, which destroys
        /// components too.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.doomed.Add(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public static GameObject Find(string name)
        {
            return SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = (GameObject)MemberwiseClone();
            clone.components = components.Select(c => c.Copy(clone)).ToList();
            clone.transform.SetParent(parent);
            SceneManager.objects.Add(clone);
            foreach (var child in transform.children)
                child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        internal override Component Copy(GameObject owner)
        {
            var copy = (Transform)base.Copy(owner);
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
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
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Holds the Euler angles exactly as given, so a tilt of -25 reads back as -25; Unity stores a
    /// rotation and returns eulerAngles in 0 to 360, giving 335.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 1 repeats the same sequence on every run, so tests are repeatable; Unity
        /// seeds its generator differently each start.
        /// </summary>
        static System.Random random = new System.Random(1);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 480 size, whereas Unity reports the actual window or display.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
        public static int antiAliasing;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isPlaying = true;

        public static void Quit() => isPlaying = false;
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        /// <summary>
        /// OpenURL only logs the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("url: " + url);
    }

    public static class Debug
    {
        public static Action<string> output = Console.WriteLine;

        public static void Log(object message) => output(message.ToString());
    }

    public static class Input
    {
        public static bool pressed;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Missing art and sound: a blank placeholder named by its path.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Any path yields an object here; Unity's Resources.Load returns null when no asset exists
        /// at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>
    /// No sound device: a clip that plays is shown by name.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void Stop() { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (!AudioListener.pause)
                Debug.Log("sound: " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Ignores its arguments; Unity sets the named animator parameter.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class GUIText : Behaviour
    {
        public string text;
        public Vector2 pixelOffset;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public Vector2 position { get => transform.position; set => transform.position = value; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Kept in a file, so the values survive a restart of the program.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
    }
}
