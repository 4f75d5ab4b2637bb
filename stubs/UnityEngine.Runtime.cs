// Stand-in for Unity's runtime services: Time, Input (pointer state set by the host), Application
// (its save folder chosen by the host), Screen, SystemInfo, JsonUtility, Debug (standard output),
// Resources (blank placeholders for prefabs and art, real files for TextAsset; a text file at a
// prefab's path lists children the placeholder holds, their components and toggles' targets), the
// blank asset types, Network and SceneManager (scene content registered by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static bool s_Pressed;
        static int s_DownFrame = -1, s_UpFrame = -1;

        /// <summary>The host's pointer: pressed or not.</summary>
        public static void SetPointer(bool pressed)
        {
            if (pressed && !s_Pressed) s_DownFrame = Time.frameCount + 1;
            if (!pressed && s_Pressed) s_UpFrame = Time.frameCount + 1;
            s_Pressed = pressed;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownFrame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_UpFrame == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return false; }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        /// <summary>The save folder; the host points it at its data folder.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "data");
        /// <summary>A setting: reachable unless the host or a test says otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; }
        /// <summary>Set by Quit; the host ends its run when it sees it.</summary>
        public static bool isQuitting { get; private set; }

        public static void Quit()
        {
            if (isQuitting) return;
            isQuitting = true;
            Engine.Broadcast("OnApplicationQuit");
        }

    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceUniqueIdentifier { get { return "standin-device"; } }
    }

    public struct NetworkPlayer
    {
        public string ipAddress { get { return "127.0.0.1"; } }
        public string guid { get { return "standin-guid"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_Options); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Blank art: loads as an empty object named after its path.</summary>
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { name = texture.name }; }
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
        public Texture2D texture { get { return new Texture2D(100, 100); } }
    }
    public class Texture : Object
    {
        public int width { get; protected set; } = 100;
        public int height { get; protected set; } = 100;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
    }
    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }
    public class Material : Object
    {
        internal Material() { }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public string[] shaderKeywords { get; set; } = new string[0];
        public void SetTexture(string name, Texture value) { }
    }

    public static class Resources
    {
        /// <summary>Where the data files under src/Resources are copied with the build.</summary>
        static readonly string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return cached;
            Object asset = Create(path, type);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        static Object Create(string path, Type type)
        {
            string file = FindFile(path);
            if (type == typeof(TextAsset))
            {
                return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                var prefab = new GameObject(name, true, true);
                // A text file beside a missing prefab lists children it holds before any Find, one path a line,
                // then optionally the component the child carries and, for a Toggle, the object it shows.
                if (file != null) foreach (string line in File.ReadAllLines(file)) AddLayoutChild(prefab, line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                return prefab;
            }
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static void AddLayoutChild(GameObject prefab, string[] parts)
        {
            if (parts.Length == 0) return;
            Transform child = prefab.transform.Find(parts[0]);
            if (parts.Length < 2) return;
            Component c = child.gameObject.GetComponent(typeof(Resources).Assembly.GetTypes().First(t => t.Name == parts[1]));
            if (c is UI.Toggle toggle && parts.Length > 2) toggle.Wire(prefab.transform.Find(parts[2]).gameObject);
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(RootPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Content = new Dictionary<string, Action>();
        static string s_Pending;
        static AsyncOperation s_PendingOp;

        /// <summary>The host registers what each scene holds; loading it runs that content.</summary>
        public static void RegisterScene(string name, Action content) { s_Content[name] = content; }

        public static void LoadScene(string name) { LoadSceneAsync(name); }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            s_Pending = name;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        /// <summary>Runs on the frame after the load was asked for, as Unity loads scenes.</summary>
        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            var op = s_PendingOp;
            s_Pending = null;
            foreach (var go in Engine.AllObjects())
            {
                if (go.transform.parent == null && !go.m_KeepOnLoad) Engine.DestroyNow(go);
            }
            Action content;
            if (s_Content.TryGetValue(name, out content)) content();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no such scene");
            op.isDone = true;
        }
    }
}
