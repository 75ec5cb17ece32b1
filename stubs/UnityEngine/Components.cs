// Stand-in for the engine's built-in components and services (UnityEngine): physics bodies,
// colliders, renderers, materials, audio, animator, camera, time, input, application, player
// prefs, GUI and logging. Plain state, with the documented behaviour the scripts rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag = 0f;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;
        internal Vector3 force, torque;
        internal bool sleeping;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>
        /// In this stub a force applies only to the next Step and is then cleared, and a zero or
        /// unset mass divides by zero.
        /// </summary>
        public void AddForce(Vector3 f) { force += f; sleeping = false; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.rotation * f); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        public void AddTorque(Vector3 t) { torque += t; sleeping = false; }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        public void AddRelativeTorque(Vector3 t) { AddTorque(transform.rotation * t); }
        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }

        public void Sleep()
        {
            velocity = angularVelocity = Vector3.zero;
            sleeping = true;
        }

        public void WakeUp() { sleeping = false; }

        /// <summary>One physics step of 0.02 s: forces, gravity, drag, frozen axes, then motion.</summary>
        internal void Step(float dt)
        {
            if (!isKinematic && !sleeping)
            {
                velocity += force / mass * 0.02f;
                angularVelocity += torque / mass * 0.02f;
                if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
                velocity *= Math.Max(0f, 1f - drag * dt);
                angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
                velocity = Freeze(velocity, RigidbodyConstraints.FreezePositionX);
                angularVelocity = Freeze(angularVelocity, RigidbodyConstraints.FreezeRotationX);
                Transform t = transform;
                t.position += velocity * dt;
                t.rotation = Quaternion.FromRotationVector(angularVelocity * dt) * t.rotation;
            }
            force = torque = Vector3.zero;
        }

        Vector3 Freeze(Vector3 v, RigidbodyConstraints xFlag)
        {
            int x = (int)xFlag;
            if (((int)constraints & x) != 0) v.x = 0;
            if (((int)constraints & x * 2) != 0) v.y = 0;
            if (((int)constraints & x * 4) != 0) v.z = 0;
            return v;
        }
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>What the host hands to OnCollisionEnter/Stay/Exit: the other object.</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; private set; }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(string name = "Material") { this.name = name; }

        public Texture mainTexture;

        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }

        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public Vector2 GetTextureOffset(string property) { return offsets.TryGetValue(property, out Vector2 v) ? v : new Vector2(0, 0); }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true for good, even with no clip. In Unity it turns false when the clip
        /// ends, and a source without a clip does not play.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float timeScale = 1f;
        /// <summary>
        /// A fixed 0.02 s times timeScale, unlike Unity, where deltaTime is the measured frame
        /// time.
        /// </summary>
        public static float deltaTime { get { return 0.02f * timeScale; } }
    }

    public enum KeyCode { S, O, I, Alpha1, Alpha2, Alpha3, Alpha4 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        internal static Touch[] touches = new Touch[0];
        internal static Vector3 accel;

        public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return held.TryGetValue(key, out int frame) && frame == EngineHost.frame; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 acceleration { get { return accel; } }
    }

    public class AsyncOperation
    {
        internal int buildIndex;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        internal static int level;

        public static int loadedLevel { get { return level; } }

        public static void LoadLevel(int index) { EngineHost.pendingLoad = index; }

        public static void LoadLevelAdditive(string name) { EngineHost.pendingAdditive.Add(name); }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation { buildIndex = index };
            EngineHost.loads.Add(op);
            return op;
        }

        /// <summary>
        /// Only records and logs the URL. Unity, unlike this stub, opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which keeps them between
        /// runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, unlike Unity, which gives the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        public static int depth;

        /// <summary>
        /// Only records the text; nothing is drawn, unlike Unity.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { EngineHost.GuiLabels.Add(text); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { EngineHost.GuiLabels.Add(text); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Console.WriteLine(line);
            EngineHost.Log.Add(line);
        }

        /// <summary>
        /// Writes an ordinary log line prefixed "Error: ", not an error-level entry as Unity does.
        /// </summary>
        public static void LogError(object message) { Log("Error: " + message); }
    }
}
