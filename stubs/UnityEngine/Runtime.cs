// Stand-in for Unity's runtime services (Time, Input, Animator, audio, renderers, Camera, Application,
// Debug, PlayerPrefs, WWW), written for running the game's scripts without Unity. Plain: no drawing and
// no sound; audio only keeps its timing, and PlayerPrefs live in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        /// <summary>Frames a second; 0 keeps the 60 a second.</summary>
        public static int captureFramerate;
        internal static int frameRate => captureFramerate > 0 ? captureFramerate : 60;

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0;
            timeScale = 1f;
            captureFramerate = 0;
        }

        internal static void Advance()
        {
            // Each frame adds a fixed step, so deltaTime and realtimeSinceStartup follow the frame
            // rate and not the wall clock as they do in Unity.
            float frame = 1f / frameRate;
            deltaTime = frame * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frame;
        }
    }

    public enum KeyCode { Space, UpArrow, Escape, B, P, R, X, Z, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void Reset()
        {
            held.Clear();
            NextFrame();
        }

        internal static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<(string parameter, float delay, string method)> events = new List<(string, float, string)>();
        readonly Dictionary<string, float> risen = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name)) risen[name] = Time.realtimeSinceStartup;
            parameters[name] = value;
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is true;

        public void SetInteger(string name, int value) => parameters[name] = value;

        internal bool hidden => parameters.TryGetValue("show", out object v) && v is false;

        /// <summary>Like an animation event: calls the method on this object's behaviours the given seconds
        /// after the bool became true, if it is still true then.</summary>
        public void CallWhenTrue(string parameter, float delay, string method) => events.Add((parameter, delay, method));

        internal void Tick()
        {
            // Delays count in realtimeSinceStartup, and speed and Time.timeScale play no part,
            // while in Unity both change how fast animation runs in its default update mode.
            foreach (var (parameter, delay, method) in events)
                if (GetBool(parameter) && risen.TryGetValue(parameter, out float since) && Time.realtimeSinceStartup - since >= delay)
                {
                    risen.Remove(parameter);
                    foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, method);
                }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        float? playedAt;

        public void Play()
        {
            if (clip) playedAt = Time.realtimeSinceStartup;
        }

        public void Stop() => playedAt = null;

        /// <summary>
        /// Play time is measured against clip.length alone, ignoring pitch, which in Unity changes
        /// how long a clip plays.
        /// </summary>
        public bool isPlaying => playedAt.HasValue && (loop || Time.realtimeSinceStartup - playedAt.Value < clip.length);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Sprite : Object
    {
    }

    [Serializable]
    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Found by the object name Main Camera; Unity returns the first enabled camera tagged
        /// MainCamera, whatever its name.
        /// </summary>
        public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class Canvas : Behaviour
    {
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        /// <summary>
        /// Every language but Russian reports English; Unity reports each language it knows.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

        public static void Quit() => Engine.quit = true;

        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Kept in the text file named by PLAYERPREFS_PATH (else playerprefs.txt), a line a key.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (File.Exists(Path))
                foreach (string line in File.ReadAllLines(Path))
                    if (line.IndexOf('\t') is int tab && tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            // The whole file is rewritten on every Set, where Unity writes PlayerPrefs to disk on
            // Save or when the application quits.
            File.WriteAllLines(Path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values().TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out string v) ? v : defaultValue;
    }

    /// <summary>A real HTTP GET through HttpClient, which honours the http_proxy setting.</summary>
    public class WWW
    {
        readonly Task<(string text, string error)> request;

        public WWW(string url) => request = Get(url);

        static async Task<(string, string)> Get(string url)
        {
            using var client = new HttpClient();
            try
            {
                HttpResponseMessage answer = await client.GetAsync(url);
                string body = await answer.Content.ReadAsStringAsync();
                return (body, answer.IsSuccessStatusCode ? null : (int) answer.StatusCode + " " + answer.ReasonPhrase);
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }

        internal void Wait() => request.Wait();

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result.text : "";
        public string error => isDone ? request.Result.error : null;

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
