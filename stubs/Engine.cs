// Stand-in for Unity's Transform, RectTransform, Time, Debug, Random, Screen, PlayerPrefs,
// Resources and SceneManager (UnityEngine, UnityEngine.SceneManagement). Not Unity's code:
// written from the game's use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => children.Count;

        /// <summary>
        /// Unlike Unity, this ignores the parent's rotation and scale. The world position is just
        /// the parent's position plus localPosition, so a child of a rotated or scaled parent ends
        /// up somewhere other than where Unity would put it.
        /// </summary>
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = m_Parent == null ? value : value - m_Parent.position;
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
            }
            else
            {
                StandIn.roots.Remove(gameObject);
            }
            m_Parent = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.inScene = p.gameObject.inScene;
            }
            else if (!gameObject.destroyed)
            {
                StandIn.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            StandIn.Refresh(gameObject, was);
        }

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n) => StandIn.FindPath(n.StartsWith("/") ? null : this, n);

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        /// <summary>
        /// A root object stays where it is, while Unity would move it among the scene's root
        /// objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = m_Parent?.children;
            if (list != null)
            {
                list.Remove(this);
                list.Insert(Math.Min(index, list.Count), this);
            }
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    /// <summary>Every object's transform here; anchored positions are its local position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
    }

    /// <summary>
    /// The size is fixed at 1080 by 1920, whereas Unity reports the real screen or window size.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("ERROR " + message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>max excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        /// <summary>max included.</summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The host's prefab: kept out of the scene, loaded by path.</summary>
        public static void AddPrefab(string path, GameObject root)
        {
            StandIn.roots.Remove(root);
            SetOutOfScene(root.transform);
            prefabs[path] = root;
        }

        static void SetOutOfScene(Transform t)
        {
            t.gameObject.inScene = false;
            foreach (Transform child in t.children)
            {
                SetOutOfScene(child);
            }
        }

        /// <summary>
        /// Only prefabs given to AddPrefab and files in a Resources folder next to the program are
        /// found. A type other than GameObject or TextAsset comes back as an empty Sprite with no
        /// image data, or as null when T is not Sprite.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return prefabs.TryGetValue(path, out GameObject go) ? go as T : null;
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0)
            {
                return null;
            }
            if (typeof(T) == typeof(TextAsset))
            {
                return new TextAsset { name = path, text = File.ReadAllText(files[0]) } as T;
            }
            return new Sprite { name = path } as T;
        }
    }

    /// <summary>Kept in memory, and in a plain text file where the host names one.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The file that <see cref="Load"/> reads and <see cref="Save"/> writes.</summary>
        public static string FilePath;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>
        /// Nothing is written while FilePath is null, whereas Unity's PlayerPrefs always write to
        /// the platform's own storage.
        /// </summary>
        public static void Save()
        {
            if (FilePath == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
                lines.Add(pair.Value.GetType().Name + "\t" + pair.Key + "\t" + value.Replace("\n", " "));
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static void Load()
        {
            values.Clear();
            if (FilePath == null || !File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                values[p[1]] = p[0] == "Int32" ? int.Parse(p[2]) : p[0] == "Single" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame: the old scene's objects go and the host builds scene <c>name</c>.</summary>
        public static void LoadScene(string name) => StandIn.LoadScene(name);
    }
}
