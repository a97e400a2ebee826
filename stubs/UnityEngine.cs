// Stand-in for the Unity engine, which can't be had here: only what the game scripts call, plus the
// host controls in Host that play the engine's part (frames, pauses). Written from the callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object, like a missing one, counts as false.
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }
        /// <summary>
        /// Does nothing here; in Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
        // Copies name and tag: the blank placeholder prefabs hold no components.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity would also clone the original's components and children; this copy holds only
            // a Transform.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.transform.position = position;
            return copy;
        }
        public static void Destroy(Object obj, float t = 0f)
        {
            Host.destroys.Add(new KeyValuePair<double, Object>(Host.now + t, obj));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }
        // Awake runs at once, as in the engine.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Host.behaviours.Add(behaviour);
                behaviour.call("Awake");
            }
            return component;
        }
        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T && !component.destroyed) return (T)(object)component;
            }
            return default(T);
        }
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }
        public void SendMessage(string methodName, object value)
        {
            // A message no script handles is skipped silently here; Unity's default
            // RequireReceiver option logs an error instead.
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour) behaviour.call(methodName, value);
            }
        }
        public static GameObject Find(string name)
        {
            return Host.objects.Find(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform
        {
            get { return gameObject.transform; }
        }
        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<KeyValuePair<double, string>> invokes = new List<KeyValuePair<double, string>>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<double, string>(Host.now + time, methodName));
        }
        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.Value == methodName);
        }
        // Calls a message method by name, private ones of base classes included, if the script has it.
        internal void call(string methodName, params object[] args)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == args.Length)
                    {
                        method.Invoke(this, args);
                        return;
                    }
                }
            }
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Independent of the parent here, so moving a parent leaves its children where they were,
        /// unlike Unity, where children move with it.
        /// </summary>
        public Vector3 position;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
        public int childCount
        {
            get { return children.Count; }
        }
        public Transform GetChild(int index)
        {
            return children[index];
        }
        public Transform Find(string name)
        {
            // Matches only a direct child's exact name; Unity's Transform.Find also takes a
            // slash-separated path to deeper children.
            return children.Find(c => c.gameObject.name == name);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        public Vector2 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(x * x + y * y);
                return length > 0 ? new Vector2(x / length, y / length) : new Vector2(0, 0);
            }
        }
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }
        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }
        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }
        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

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
    }

    public struct Quaternion
    {
        /// <summary>
        /// Holds no rotation data here; Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static Color white = new Color(1, 1, 1, 1);
    }

    public class Material : Object
    {
    }

    public class SpriteRenderer : Component
    {
        /// <summary>
        /// The shared object is returned; in Unity reading renderer.material gives a per-renderer
        /// copy named with " (Instance)".
        /// </summary>
        public Material material = new Material { name = "Sprites-Default" };
    }

    public class Rigidbody2D : Component
    {
        // The sum of the forces applied, kept for the host to read.
        public Vector2 force;

        /// <summary>
        /// The position is ignored and nothing moves; Unity also turns the body by the torque of an
        /// off-centre force.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            this.force = this.force + force;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        // The host builds one for each contact it delivers: the other object and where they touch.
        public Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new ContactPoint2D[] { new ContactPoint2D { point = point } };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // What the speakers played as one-shots, by clip name, for the host to read.
        public static List<string> played = new List<string>();

        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
        public void Pause()
        {
            isPlaying = false;
        }
        public void UnPause()
        {
            isPlaying = true;
        }
        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Every asset is a blank placeholder named after the path's last part, one per path.
        public static T Load<T>(string path) where T : Object, new()
        {
            Object asset;
            if (!assets.TryGetValue(path, out asset))
            {
                // Never gives null here; Unity's Resources.Load returns null for a path with no
                // asset.
                asset = new T { name = path.Substring(path.LastIndexOf('/') + 1) };
                Host.objects.Remove(asset as GameObject);
                assets[path] = asset;
            }
            return (T)asset;
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup
        {
            // Follows the host clock, so it stands still between Advance calls; in Unity it keeps
            // counting real time.
            get { return (float)Host.now; }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Settable here; in Unity Application.platform is read-only.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string identifier = "com.company.game";
        // What a device would have done, recorded for the host to read.
        public static string openedURL;
        public static bool quit;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("[device] opens " + url);
        }
        public static void Quit()
        {
            // Only records the call and carries on; in a Unity player build the application ends.
            quit = true;
            Console.WriteLine("[device] application quits");
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }
        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Host controls: the clock moves only when the host advances it, in fixed frames of 1/32 s.
    /// </summary>
    public static class Host
    {
        public const float frame = 1f / 32;
        internal static double now;
        static double target;
        static bool paused;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<KeyValuePair<double, Object>> destroys = new List<KeyValuePair<double, Object>>();

        // Each frame: Start on new enabled scripts, Update on enabled ones, due Invokes, due Destroys.
        // While the application is paused the clock moves but no frame runs.
        public static void Advance(float seconds)
        {
            target += seconds;
            while (now + frame <= target)
            {
                now += frame;
                if (paused) continue;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b && b.enabled && !b.started)
                    {
                        b.started = true;
                        b.call("Start");
                    }
                }
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b && b.enabled && b.started) b.call("Update");
                }
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    foreach (KeyValuePair<double, string> due in b.invokes.FindAll(i => i.Key <= now))
                    {
                        b.invokes.Remove(due);
                        if (b) b.call(due.Value);
                    }
                }
                foreach (KeyValuePair<double, Object> due in destroys.FindAll(d => d.Key <= now))
                {
                    destroys.Remove(due);
                    destroy(due.Value);
                }
            }
        }
        // Sends OnApplicationPause to every live script.
        public static void Pause(bool pause)
        {
            paused = pause;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b) b.call("OnApplicationPause", pause);
            }
        }
        static void destroy(Object obj)
        {
            // No OnDisable or OnDestroy message is sent here, unlike Unity, which calls OnDestroy
            // on each destroyed script.
            obj.destroyed = true;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                objects.Remove(go);
                go.components.ForEach(destroy);
                while (go.transform.childCount > 0) destroy(go.transform.GetChild(0).gameObject);
                go.transform.parent = null;
            }
            else if (obj is MonoBehaviour)
            {
                behaviours.Remove((MonoBehaviour)obj);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
