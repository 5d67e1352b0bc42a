// Stand-in for the Unity engine (UnityEngine): the types and members the app calls, and the player
// loop as Unity runs it. Nothing is rendered or played: sounds and opened URLs are logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
        public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Matrix4x4
    {
        /// <summary>
        /// Keeps only the diagonal, so every matrix here is a scale; Unity's Matrix4x4 has all
        /// sixteen entries.
        /// </summary>
        public float m00, m11, m22, m33;
        public static Matrix4x4 identity { get { return Scale(new Vector3(1, 1, 1)); } }
        public static Matrix4x4 Scale(Vector3 v) { Matrix4x4 m; m.m00 = v.x; m.m11 = v.y; m.m22 = v.z; m.m33 = 1; return m; }
    }

    public static class Mathf
    {
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Clamp01(float value) { return Math.Min(1f, Math.Max(0f, value)); }
    }

    public static class Random
    {
        static System.Random rnd = new System.Random();
        public static int Range(int min, int max) { return max > min ? rnd.Next(min, max) : min; }
    }

    public static class Time
    {
        public static float time, deltaTime;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name here, whereas Unity gives an identifier generated for the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Application
    {
        public static bool quitRequested;
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-app");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // This setter exists only in the stub; Unity's persistentDataPath is read-only.
            set { dataPath = value; }
        }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only sets a flag that the host's loops check, whereas Unity ends the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    /// <summary>Input of the next frame; the host sets it, and PlayerLoop.Frame clears all but the pointer's place.</summary>
    public static class Input
    {
        public static bool buttonDown, buttonUp;
        public static string tap;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>The pointer goes down and up at one place, on the button named by its text or style name.</summary>
        public static void Tap(string name) { tap = name; buttonDown = buttonUp = true; }
    }

    public class Object
    {
        public string name = string.Empty;
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads a PNG's size from its header; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Anything but a PNG returns false here, whereas Unity's LoadImage also accepts JPG
            // data.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// The pivot and pixelsPerUnit are ignored here, whereas Unity uses both for the sprite's
        /// geometry.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture; s.rect = rect;
            return s;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public GameObject(string name) { this.name = name; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            // Awake waits for the next PlayerLoop.Frame here, whereas Unity calls Awake inside
            // AddComponent itself.
            PlayerLoop.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip.name); }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object waitFor;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.routine = routine;
            PlayerLoop.Step(co);
            return co;
        }
    }

    /// <summary>
    /// A download from http:// (through HttpClient) or file://. Like Unity's, it is done at the
    /// earliest on the frame after the one that made it.
    /// </summary>
    public class WWW
    {
        static HttpClient client = new HttpClient();
        Task<byte[]> task;
        int frame = Time.frameCount;
        public string url;

        public WWW(string url)
        {
            this.url = url;
            Uri uri = new Uri(url);
            task = uri.IsFile ? Task.Run(() => File.ReadAllBytes(uri.LocalPath)) : client.GetByteArrayAsync(uri);
        }

        public bool isDone { get { return task.IsCompleted && Time.frameCount > frame; } }
        /// <summary>
        /// Only 0 or 1 here, whereas Unity's progress rises by fractions as data arrives.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(8, 8);
                tex.name = Path.GetFileName(new Uri(url).LocalPath);
                tex.LoadImage(bytes);
                return tex;
            }
        }
    }

    /// <summary>
    /// The host's frame loop: Awake then Start on a behaviour's first frame, then Update of every
    /// behaviour, then coroutines resume, then OnGUI. Time follows the clock. An exception in a
    /// message or coroutine is logged and the loop goes on, as in Unity.
    /// </summary>
    public static class PlayerLoop
    {
        public static List<Component> components = new List<Component>();
        static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Stopwatch clock = Stopwatch.StartNew();

        public static void Reset()
        {
            components.Clear(); fresh.Clear(); coroutines.Clear();
            clock.Restart();
            Time.time = Time.deltaTime = 0; Time.frameCount = 0;
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            Application.quitRequested = false;
            ClearInput();
        }

        internal static void Add(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour) fresh.Add((MonoBehaviour)c);
        }

        public static void Frame()
        {
            Time.frameCount++;
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = now - Time.time;
            Time.time = now;

            List<MonoBehaviour> starting = new List<MonoBehaviour>(fresh);
            fresh.Clear();
            foreach (MonoBehaviour b in starting) Send(b, "Awake");
            foreach (MonoBehaviour b in starting)
            {
                IEnumerator routine = Send(b, "Start") as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            foreach (MonoBehaviour b in Behaviours()) Send(b, "Update");
            foreach (Coroutine co in coroutines.ToArray()) if (Ready(co)) Step(co);
            GUI.drawn.Clear();
            // OnGUI runs once a frame here, whereas Unity calls it at least twice a frame, for
            // layout and for repaint, and again for each input event.
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnGUI");
            ClearInput();
        }

        /// <summary>Runs frames, about sixty a second, for that many seconds.</summary>
        public static void Run(float seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            do { Frame(); System.Threading.Thread.Sleep(15); }
            while (sw.Elapsed.TotalSeconds < seconds && !Application.quitRequested);
        }

        static void ClearInput()
        {
            Input.buttonDown = Input.buttonUp = false;
            Input.tap = null;
            Input.keysDown.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return components.FindAll(c => c is MonoBehaviour && !fresh.Contains((MonoBehaviour)c)).ConvertAll(c => (MonoBehaviour)c);
        }

        static object Send(MonoBehaviour b, string message)
        {
            var method = b.GetType().GetMethod(message, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (method == null) return null;
            try { return method.Invoke(b, null); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor is WaitForSeconds) return Time.time >= co.until;
            if (co.waitFor is WWW) return ((WWW)co.waitFor).isDone;
            if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
            return Time.frameCount > co.frame;
        }

        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.waitFor = co.routine.Current;
            co.frame = Time.frameCount;
            if (co.waitFor is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.waitFor).seconds;
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }
    }
}
