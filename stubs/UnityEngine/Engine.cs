// Stand-in for Unity's player loop, written for running the game's scripts without Unity: one frame
// at a time (Start, Update, coroutines, physics, LateUpdate, OnGUI, destroys), with the console that
// a person plays through (wait, key, click, look). No rendering: `look` prints the drawn UI and what
// the camera sees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int resumeFrame;
            public bool stopped;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        internal static bool quit;

        /// <summary>Unloads the scene and starts time, input and PlayerPrefs over, as a new launch does.</summary>
        public static void Reset()
        {
            foreach (Object o in objects.Concat<Object>(components)) o.destroyed = true;
            objects.Clear();
            components.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            frame = 0;
            quit = false;
            Time.Reset();
            Input.Reset();
            Physics2D.overlaps.Clear();
            PlayerPrefs.values = null;
            AudioListener.volume = 1f;
        }

        /// <summary>Takes the object out of the scene: a template for Instantiate, never updated or found.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        internal static List<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy).ToList();

        public static void Frame()
        {
            frame++;
            Time.Advance();
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (!b.started && b.createdFrame < frame && Runs(b)) { b.started = true; Send(b, "Start"); }
            Call("Update");
            foreach (Routine r in coroutines.ToList())
            {
                if (r.stopped || r.resumeFrame > frame) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) r.stopped = true;
                else Step(r);
            }
            coroutines.RemoveAll(r => r.stopped);
            // Physics steps once here, after Update and the coroutines, using the frame's
            // deltaTime; Unity steps physics on a fixed timestep before Update.
            Physics2D.Step();
            Call("LateUpdate");
            foreach (Animator a in Live<Animator>()) if (a.enabled) a.Tick();
            Call("OnGUI");
            foreach (Object o in pendingDestroys.ToList()) DestroyNow(o);
            pendingDestroys.Clear();
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            Input.NextFrame();
        }

        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static void Call(string method)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && Runs(b)) Send(b, method);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject) o;
            go.transform.SetParent(null, false);
            foreach (Component part in go.components) part.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
        }

        /// <summary>Calls a method by name, with no argument or one, on a component, as Unity's messages do.</summary>
        internal static void Send(Component target, string method, object arg = null)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                methods[key] = m;
            }
            try
            {
                // The returned value is dropped, so a message method written as an IEnumerator,
                // such as an IEnumerator Start, never runs its body here, while Unity starts it as
                // a coroutine.
                m?.Invoke(target, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("error: " + e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            coroutines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                r.stopped |= !r.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e);
                r.stopped = true;
            }
            // Yielding a WWW blocks the whole loop until the request ends, whereas Unity keeps
            // running frames and resumes the coroutine once the download is done.
            if (!r.stopped && r.body.Current is WWW www) www.Wait();
            // Every other yielded value, WaitForSeconds included, resumes the coroutine on the
            // next frame; Unity would wait out the given time.
            r.resumeFrame = frame + 1;
        }

        static int Frames(float seconds) => Math.Max(1, (int) Math.Round(seconds * Time.frameRate));

        /// <summary>Runs frames for the given seconds of unscaled game time, or until Application.Quit.</summary>
        public static void Wait(float seconds)
        {
            for (int i = Frames(seconds); i > 0 && !quit; i--) Frame();
        }

        /// <summary>Presses a key for one frame, or holds it, then releases it.</summary>
        public static void Key(KeyCode key, float seconds = 0)
        {
            Input.Press(key);
            Wait(seconds);
            Input.Release(key);
            Wait(0);
        }

        /// <summary>Taps a UI object found by path; null when done, else why not.</summary>
        public static string Click(string path, float seconds = 0)
        {
            if (!GameObject.Find("EventSystem")) return "no active EventSystem";
            GameObject go = GameObject.Find(path);
            if (!go) return "not found or not active: " + path;
            var data = new PointerEventData();
            foreach (IPointerDownHandler h in go.components.OfType<IPointerDownHandler>().ToList()) h.OnPointerDown(data);
            Wait(seconds);
            foreach (IPointerUpHandler h in go.components.OfType<IPointerUpHandler>().ToList()) h.OnPointerUp(data);
            var button = go.GetComponent<UI.Button>();
            string said = button && !button.interactable ? "not interactable: " + path : null;
            if (button && button.interactable) button.onClick.Invoke();
            Wait(0);
            return said;
        }

        /// <summary>What the screen shows: each drawn UI text, GUIText, button and image, the camera, the moving
        /// bodies and what lies in the camera's view.</summary>
        public static string Look()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in objects.Where(o => o.inScene && o.transform.parent == null).ToList()) Look(go.transform, "", sb);
            if (!Camera.main) return sb.ToString();
            Vector3 eye = Camera.main.transform.position;
            sb.AppendLine("camera at " + Show(eye));
            foreach (Rigidbody2D rb in Live<Rigidbody2D>())
                if (!rb.isKinematic && rb.transform.parent == null) sb.AppendLine(rb.name + " at " + Show(rb.transform.position));
            // Unity's default orthographic view: 10 units high at 16:9.
            const float halfHeight = 5, halfWidth = halfHeight * 16 / 9;
            foreach (GameObject go in objects.Where(o => o.inScene && o.activeInHierarchy).ToList())
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
                if (!box && !sprite) continue;
                Vector3 p = go.transform.position;
                var (min, max) = box ? box.Bounds() : (new Vector2(p.x, p.y), new Vector2(p.x, p.y));
                if (max.x < eye.x - halfWidth || min.x > eye.x + halfWidth || max.y < eye.y - halfHeight || min.y > eye.y + halfHeight) continue;
                var line = new StringBuilder(PathOf(go.transform) + " at " + Show(p));
                if (box) line.Append(string.Format(CultureInfo.InvariantCulture, " box x {0:0.00}..{1:0.00} y {2:0.00}..{3:0.00}", min.x, max.x, min.y, max.y));
                if (sprite && sprite.color.a < 1) line.Append(string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", sprite.color.a));
                sb.AppendLine(line.ToString());
            }
            return sb.ToString();
        }

        static string PathOf(Transform t) => t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;

        static void Look(Transform t, string path, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            Animator animator = go.GetComponent<Animator>();
            if (!go.activeSelf || (animator && animator.hidden)) return;
            path += (path.Length > 0 ? "/" : "") + go.name;
            string text = go.GetComponent<UI.Text>()?.text ?? go.GetComponent<GUIText>()?.text;
            if (!string.IsNullOrEmpty(text)) sb.AppendLine(path + ": " + text);
            var button = go.GetComponent<UI.Button>();
            if (button) sb.AppendLine(path + ": [button" + (button.interactable ? "]" : ", disabled]"));
            var image = go.GetComponent<UI.Image>();
            if (image) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: [image, right {1:0.00}, colour {2:0.00} {3:0.00} {4:0.00} {5:0.00}]",
                path, (t as RectTransform)?.offsetMax.x ?? 0, image.color.r, image.color.g, image.color.b, image.color.a));
            foreach (Transform child in t.children.ToList()) Look(child, path, sb);
        }

        static string Show(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);

        /// <summary>Plays the scene from console commands, one a line, until the input ends or the game quits.</summary>
        public static void Run(TextReader input)
        {
            Frame();
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                float seconds = 0;
                bool timed = words.Length < 3 || float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
                string said = null;
                switch (words[0])
                {
                    case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                        Wait(seconds);
                        break;
                    case "key" when words.Length > 1 && timed && Enum.TryParse(words[1], out KeyCode key):
                        Key(key, seconds);
                        break;
                    case "click" when words.Length > 1 && timed:
                        said = Click(words[1], seconds);
                        break;
                    case "look":
                        said = Look();
                        break;
                    default:
                        said = "unknown command: " + line;
                        break;
                }
                if (said != null) Console.WriteLine(said);
            }
        }
    }
}
