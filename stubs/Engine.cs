// Stand-in for the Unity engine's host side (not Unity): the frame loop, queued input, the log of what has
// no state to read, and the static services the scripts call (Time, Input, Screen, Application, Debug,
// PlayerPrefs, Resources).
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 1f / 60;
        public static readonly List<string> Log = new List<string>();
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        static Vector2? click;
        internal static double clock;
        static int frame;

        class Routine { public MonoBehaviour owner; public IEnumerator steps; public double due; public int frame; }

        public static void Reset()
        {
            scene.Clear(); routines.Clear(); doomed.Clear(); Log.Clear(); keys.Clear();
            click = null; clock = 0; frame = 0;
            Time.timeScale = 1; Time.deltaTime = 0;
            AppStore.AnswerPaidInTest(false);
        }

        /// <summary>A click at a screen point (top-left origin) for the next frame's GUI.Button.</summary>
        public static void Click(float x, float y) => click = new Vector2(x, y);

        public static void Key(string name) => keys.Add(name);

        /// <summary>Takes the object and its children out of the scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(GameObject original)
        {
            foreach (var g in Tree(original)) scene.Remove(g);
            return original;
        }

        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                frame++;
                // Each frame advances a fixed 1/60 s scaled by Time.timeScale, whatever real time
                // passes, unlike Unity, where deltaTime is the measured frame time; at a time
                // scale of 0.5 a frame is about 0.0083 s.
                Time.deltaTime = FixedStep * Time.timeScale;
                clock += Time.deltaTime;
                foreach (var b in Behaviours(false).Where(b => !b.started))
                {
                    b.started = true;
                    Send(b, "Start");
                }
                if (Time.deltaTime > 0)
                {
                    // FixedUpdate runs exactly once per frame while time moves, unlike Unity,
                    // which runs it once for each whole fixed step that has passed, which may be
                    // zero times or several.
                    Broadcast("FixedUpdate");
                    foreach (var body in Active().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                    {
                        if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
                        body.position += body.velocity * Time.deltaTime;
                    }
                }
                Broadcast("Update");
                foreach (var r in routines.ToList())
                    if (!r.owner.gameObject) routines.Remove(r);
                    else if (r.frame < frame && clock + 1e-4 >= r.due) Advance(r);
                foreach (var cam in Active().SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToList())
                    foreach (var b in Behaviours(true).Where(b => b.gameObject == cam.gameObject)) Send(b, "OnPreCull");
                Broadcast("OnGUI");
                foreach (var d in doomed.Where(d => d.due <= clock + 1e-4).ToList())
                {
                    doomed.Remove(d);
                    if (d.target is GameObject g)
                        foreach (var o in Tree(g)) { o.destroyed = true; scene.Remove(o); }
                    else if (d.target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
                }
                click = null;
                keys.Clear();
            }
        }

        internal static IEnumerable<GameObject> Active() => scene.Where(g => g.activeInHierarchy).ToList();

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

        static List<MonoBehaviour> Behaviours(bool started) =>
            Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && (b.started || !started)).ToList();

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours(true))
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
        }

        /// <summary>Calls a message by name, at any access level, as Unity does.</summary>
        internal static void Send(MonoBehaviour target, string message)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.steps.MoveNext()) { routines.Remove(r); return; }
            r.frame = frame;
            r.due = clock + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static void Destroy(Object target, float seconds) => doomed.Add((target, clock + seconds));

        internal static bool TakeClick(Rect rect)
        {
            if (click is not Vector2 p || !(p.x >= rect.x && p.x < rect.x + rect.width && p.y >= rect.y && p.y < rect.y + rect.height)) return false;
            click = null;
            return true;
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.clock;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1280×720 and writable, unlike Unity, where the size is read-only and
        /// follows the window or device screen.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Input
    {
        public static bool GetKeyDown(string name) => Engine.keys.Contains(name);
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static class Application
    {
        /// <summary>
        /// Only Chinese or English comes back, and any culture other than Chinese gives English,
        /// unlike Unity, which reports the device's own language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;

        /// <summary>Logged; the host builds the level anew.</summary>
        public static void LoadLevel(int index) => Engine.Log.Add("LoadLevel " + index);
    }

    public static class Debug
    {
        /// <summary>
        /// Both draw nothing here; Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in the working folder, read at first use.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FileName))
                    foreach (var pair in File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).Where(p => p.Length == 2))
                        values[pair[0]] = pair[1];
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>Loads Resources/NAME.png beside the program as a Texture2D, its size read from the PNG header.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Texture2D));

        /// <summary>
        /// The type argument is ignored and only a PNG is looked for, so the result is always a
        /// Texture2D, unlike Unity, which loads the asset of the requested type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            var header = File.ReadAllBytes(file).AsSpan(16, 8);
            return new Texture2D { name = path, width = BinaryPrimitives.ReadInt32BigEndian(header), height = BinaryPrimitives.ReadInt32BigEndian(header.Slice(4)) };
        }
    }
}
