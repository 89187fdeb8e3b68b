// Stand-in for the rest of the engine's API that the scripts call (UnityEngine, UnityEngine.UI):
// time, log, input, prefs, camera, 2D bodies and colliders, renderers, device and network state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { None, Escape }

    /// <summary>Input state; the host sets buttons and keys before a Step.</summary>
    public static class Input
    {
        static readonly bool[] Held = new bool[3], HeldLastFrame = new bool[3];
        static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button) { return Held[button]; }
        public static bool GetMouseButtonUp(int button) { return HeldLastFrame[button] && !Held[button]; }
        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }

        public static void SetMouseButton(int button, bool held) { Held[button] = held; }
        public static void PressKey(KeyCode key) { KeysDown.Add(key); }

        internal static void EndFrame()
        {
            Array.Copy(Held, HeldLastFrame, Held.Length);
            KeysDown.Clear();
        }

        internal static void Reset()
        {
            Array.Clear(Held, 0, Held.Length);
            EndFrame();
        }
    }

    /// <summary>Kept in a file in the working folder, written by Save, so values outlive the process.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int tab = line.IndexOf('\t');
                            values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllLines(FileName, Values.Select(p => p.Key + "\t" + p.Value)); }

        // A new process reads the file again.
        internal static void Reload() { values = null; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera on the first active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.Objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy) return go.GetComponent<Camera>();
                }
                return null;
            }
        }
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>A body of mass 1: impulses change its velocity, the loop moves it unless kinematic.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * EngineLoop.FixedDeltaTime;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += mode == ForceMode2D.Impulse ? torque : torque * EngineLoop.FixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Bounds bounds;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object { }

    public sealed class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal System.Collections.IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int frame;
        internal float resumeAt;
        internal Coroutine waitFor;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Read from the machine's own network state.</summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static bool IsQuitting { get; private set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            IsQuitting = true;
        }
    }

    /// <summary>Device stand-in: static fields come from a table that the host fills.</summary>
    public class AndroidJavaClass : IDisposable
    {
        public static readonly Dictionary<string, object> StaticFields = new Dictionary<string, object>();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName) { return (T)StaticFields[className + "." + fieldName]; }
        public void Dispose() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Networking { }
namespace DanielLochner.Assets.SimpleSideMenu { }
