// Stand-in for the Unity engine (UnityEngine), written for this project: time, screen, input, assets and Resources, PlayerPrefs, WWW, Application, Debug, Social and Analytics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public sealed class Time
    {
        internal static double now, real, levelStart;

        public static float time => (float)now;
        /// <summary>
        /// This is Engine.Step scaled by timeScale, so every frame reports the same length, whereas
        /// Unity measures the time the last frame actually took.
        /// </summary>
        public static float deltaTime => Engine.Step * timeScale;
        public static float fixedDeltaTime => Engine.Step;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float)real;
        public static float timeSinceLevelLoad => (float)(now - levelStart);
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            now = real = levelStart = 0;
            fixedTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public sealed class Screen
    {
        static Screen() => Reset();

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static int sleepTimeout { get; set; }

        // GAME_SCREEN="WxH" sets the size, else 800 x 480.
        internal static void Reset()
        {
            var size = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "").Split('x');
            width = 800;
            height = 480;
            if (size.Length == 2 && int.TryParse(size[0], out var w) && int.TryParse(size[1], out var h))
            {
                width = w;
                height = h;
            }
            sleepTimeout = 0;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        internal Touch(Vector2 position) { this.position = position; }

        public Vector2 position { get; }
    }

    public sealed class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool touching;
        internal static Vector2 touchPosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && touching;
        public static int touchCount => touching ? 1 : 0;
        public static Touch[] touches => touching ? new[] { new Touch(touchPosition) } : new Touch[0];

        internal static void BeginFrame()
        {
            down = pending;
            pending = new HashSet<KeyCode>();
        }

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
            touching = false;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture { }

    public sealed class Font : Object { }

    public class AudioClip : Object { }

    public sealed class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static Dictionary<string, Type> components;

        internal static void Reset() => loaded.Clear();

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue((path, systemTypeInstance), out var asset) || asset == null)
                loaded[(path, systemTypeInstance)] = asset = Make(path, systemTypeInstance);
            return asset;
        }

        static Object Make(string path, Type type)
        {
            string file = Path.Combine(Engine.ResourcesPath, path), name = Path.GetFileName(path);
            if (type == typeof(GameObject)) return File.Exists(file + ".prefab") ? Prefab(name, File.ReadAllLines(file + ".prefab")) : null;
            if (type == typeof(TextAsset)) return File.Exists(file + ".txt") ? new TextAsset(File.ReadAllText(file + ".txt")) { name = name } : null;
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (!typeof(Texture).IsAssignableFrom(type) && type != typeof(Font) && type != typeof(AudioClip)) return null;
            // Textures, fonts and audio clips come back as empty objects that hold only the name,
            // made without looking for any file. So a path with nothing behind it still yields an
            // object, whereas Unity's Resources.Load returns null there.
            var placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }

        // First line: the root's components; then one indented line per child, "Name: Component Component...".
        static GameObject Prefab(string name, string[] lines)
        {
            var root = new GameObject(name, false);
            AddComponents(root, lines.FirstOrDefault() ?? "", name);
            var parents = new List<(int indent, GameObject go)> { (-1, root) };
            foreach (var line in lines.Skip(1).Where(l => l.Trim().Length > 0))
            {
                int indent = line.Length - line.TrimStart().Length, colon = line.IndexOf(':');
                while (parents[parents.Count - 1].indent >= indent) parents.RemoveAt(parents.Count - 1);
                var go = new GameObject((colon < 0 ? line : line.Substring(0, colon)).Trim(), false);
                go.transform.parent = parents[parents.Count - 1].go.transform;
                if (colon >= 0) AddComponents(go, line.Substring(colon + 1), name);
                parents.Add((indent, go));
            }
            return root;
        }

        static void AddComponents(GameObject go, string names, string prefab)
        {
            foreach (var typeName in names.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                if (components == null || !components.ContainsKey(typeName)) components = ComponentTypes();
                if (components.TryGetValue(typeName, out var type)) go.AddComponent(type);
                else Engine.Print("prefab " + prefab + ": no component " + typeName);
            }
        }

        // Component types by simple name; the game's own (global namespace) win over UnityEngine's, then others.
        static Dictionary<string, Type> ComponentTypes()
        {
            foreach (var reference in Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? new AssemblyName[0])
                try { Assembly.Load(reference); } catch (Exception) { }
            var types = new Dictionary<string, Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != typeof(Component).Assembly && assembly.GetReferencedAssemblies().All(r => r.Name != typeof(Component).Assembly.GetName().Name)) continue;
                Type[] all;
                try { all = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in all.Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters))
                    if (!types.TryGetValue(t.Name, out var other) || Rank(t) < Rank(other)) types[t.Name] = t;
            }
            return types;
        }

        static int Rank(Type t) => t.Namespace == null ? 0 : t.Namespace == "UnityEngine" ? 1 : 2;
    }

    // Kept in <DataPath>/playerprefs.txt, one "key<TAB>value" line per key, written on every change.
    public sealed class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Engine.DataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (!File.Exists(FilePath)) return values;
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var part = line.Split('\t');
                    if (part.Length == 2) values[Unescape(part[0])] = Unescape(part[1]);
                }
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Save();
        }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Values)
                text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath + ".tmp", text.ToString());
            File.Move(FilePath + ".tmp", FilePath, true);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var text = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { text.Append(s[i]); continue; }
                char c = s[++i];
                text.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return text.ToString();
        }
    }

    // A real HTTP GET; GAME_SERVERS (a base address) replaces the scheme, host and port of every URL.
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url) { request = Get(url); }

        public bool isDone => request.IsCompleted;
        public string text => request.IsCompletedSuccessfully ? request.Result : "";

        static async Task<string> Get(string url)
        {
            var servers = Environment.GetEnvironmentVariable("GAME_SERVERS");
            if (!string.IsNullOrEmpty(servers))
            {
                var to = new Uri(servers);
                url = new UriBuilder(url) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri.AbsoluteUri;
            }
            using (var response = await client.GetAsync(url))
            {
                if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                return await response.Content.ReadAsStringAsync();
            }
        }
    }

    public enum SystemLanguage
    {
        English
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public sealed class Application
    {
        /// <summary>
        /// This is fixed to English, whereas Unity reports the language the device is set to.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// This always claims a local network connection, whereas Unity reports the device's actual
        /// state, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void LoadLevel(string name)
        {
            if (CanStreamedLevelBeLoaded(name)) Engine.requestedScene = name;
            else Engine.Print("LoadLevel: no scene " + name);
        }

        public static bool CanStreamedLevelBeLoaded(string levelName) => levelName != null && Engine.Scenes.ContainsKey(levelName);
        public static float GetStreamProgressForLevel(string levelName) => CanStreamedLevelBeLoaded(levelName) ? 1f : 0f;
        /// <summary>
        /// Only prints the address; Unity opens it in the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("OpenURL " + url);
    }

    public sealed class Handheld
    {
        /// <summary>
        /// Only prints; Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate() => Engine.Print("Vibrate");
    }

    public sealed class Debug
    {
        public static void Log(object message) => Engine.Print(Text(message));

        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    // Signs a local player in at once and prints every call.
    public sealed class Social
    {
        static LocalUser user = new LocalUser();

        public static ILocalUser localUser => user;

        internal static void Reset() => user = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Print("Social.ReportScore " + score + " " + board);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Print("Social.ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI() => Engine.Print("Social.ShowAchievementsUI");
        public static void ShowLeaderboardUI() => Engine.Print("Social.ShowLeaderboardUI");

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName => authenticated ? "Player" : "";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Engine.Print("Social.Authenticate Player");
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string userName { get; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var values = (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            Engine.Print(("Analytics " + customEventName + " " + string.Join(", ", values)).TrimEnd());
            // Nothing is sent and the result is always Ok, whereas Unity queues the event for the
            // analytics service and can return other results.
            return AnalyticsResult.Ok;
        }
    }
}
