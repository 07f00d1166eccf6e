// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the scripts in
// src/, the start in example/ and the tests call, so that the game runs as a plain .NET program.
// PlayerLoop is the host's part: it runs one frame, or empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject original can be cloned here, and components are shallow copies, so a
        /// field pointing into the prefab still points at the prefab; Unity remaps such references
        /// to the new copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original as GameObject, parent, original.name + "(Clone)") as T;
        }

        /// <summary>
        /// Position and rotation are set as local values; Unity takes them as world values.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            (copy as GameObject).transform.localPosition = position;
            (copy as GameObject).transform.localRotation = rotation;
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, string name)
        {
            GameObject copy = new GameObject(name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            foreach (Transform child in original.transform)
            {
                Clone(child.gameObject, copy.transform, child.gameObject.name);
            }
            return copy;
        }

        /// <summary>
        /// The object is detached and hidden at once; Unity destroys it only after the current
        /// frame's Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            gameObject.transform.parent = null;
            gameObject.SetActive(false);
            PlayerLoop.Forget(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// Awake waits for the next RunFrame; Unity calls it during AddComponent on an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A method that is not found is skipped silently; Unity by default logs an error when a
        /// message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                PlayerLoop.Call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        /// <summary>
        /// Matches a direct child's name only; Unity's Find also takes a path with slashes.
        /// </summary>
        public Transform Find(string childName)
        {
            return children.FirstOrDefault(child => child.gameObject.name == childName);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, body = routine });
        }
    }

    public class Collider2D : Component { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host's frames: Awake and Start once for each script shown, then Update, then the
    /// coroutines that are due. Messages are found by name, as Unity does.
    /// </summary>
    public static class PlayerLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        internal static List<GameObject> scene = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static int frame;

        public static void RunFrame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            RunOnce(awoken, "Awake");
            RunOnce(started, "Start");
            foreach (MonoBehaviour behaviour in Shown().Where(started.Contains))
            {
                if (behaviour.gameObject.activeInHierarchy) Call(behaviour, "Update", null);
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame < frame && routine.resumeAt <= Time.time) Resume(routine);
            }
            Input.EndFrame();
        }

        public static void Clear()
        {
            scene.Clear();
            routines.Clear();
            awoken.Clear();
            started.Clear();
            Time.time = 0f;
            Input.touching = false;
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Shown()
        {
            return scene.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
        }

        static void RunOnce(HashSet<MonoBehaviour> done, string message)
        {
            foreach (MonoBehaviour behaviour in Shown())
            {
                if (behaviour.gameObject.activeInHierarchy && done.Add(behaviour)) Call(behaviour, message, null);
            }
        }

        internal static void Call(MonoBehaviour behaviour, string message, object value)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, value == null ? null : new[] { value });
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.frame = frame;
            routine.resumeAt = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0f);
            routines.Add(routine);
        }

        internal static void Forget(GameObject gameObject)
        {
            scene.Remove(gameObject);
            foreach (Transform child in gameObject.transform) Forget(child.gameObject);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None, Space }

    /// <summary>The host sets what is touched and pressed; a "down" lasts one frame.</summary>
    public static class Input
    {
        public static bool touching;
        public static KeyCode keyDown;
        static bool touchedBefore;

        /// <summary>
        /// The button index is ignored; Unity answers for that button only.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => touching && !touchedBefore;
        public static bool GetMouseButton(int button) => touching;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        internal static void EndFrame()
        {
            touchedBefore = touching;
            keyDown = KeyCode.None;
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

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// Angles are kept as given, so Euler(0, 0, -90) reads back -90; Unity returns angles
        /// normalized to 0 to 360, here 270.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion identity => Euler(0f, 0f, 0f);

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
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

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public class Material : Object
    {
        public Color color;
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Linear between its keys; the end values hold outside them.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// Unity interpolates with each key's tangents, so values between keys differ from this
        /// straight line.
        /// </summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AudioClip : Object { }

    /// <summary>The audio device stand-in: prints the name of the clip it plays.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("[audio] " + clip.name);
        }
    }

    /// <summary>Writes to Player.log in the working folder, as Unity's player log does.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);

        static void Write(string kind, object message)
        {
            File.AppendAllText("Player.log", kind + message + Environment.NewLine);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool runInBackground;
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Load()
        {
            if (!File.Exists(file)) return new Dictionary<string, int>();
            return File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        static void Save(Dictionary<string, int> prefs)
        {
            File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static int GetInt(string key) => Load().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            Save(prefs);
        }

        public static void DeleteKey(string key)
        {
            Dictionary<string, int> prefs = Load();
            prefs.Remove(key);
            Save(prefs);
        }

        public static void DeleteAll() => File.Delete(file);
    }

    /// <summary>The renderer is not rebuilt: writes a blank one-pixel image under the name given.</summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
            Console.WriteLine("[screenshot] " + filename);
        }
    }
}
