// Stand-in for Unity's runtime services: Time, Input (pointer state set by the host), Application,
// Screen, SystemInfo, PlayerPrefs and JsonUtility (on a folder the host chooses), Debug (standard
// output), Resources (blank placeholders for prefabs and art, real files for TextAsset; a text file
// at a prefab's path lists children the placeholder holds), the blank
// asset types, Network and SceneManager (scene content registered by the host).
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
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get { return time; } }
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool s_Pressed;
        static int s_DownFrame = -1, s_UpFrame = -1;
        static Vector3 s_Position;
        static Vector3 s_LastPosition;

        /// <summary>The host's pointer: pressed or not, at a screen position.</summary>
        public static void SetPointer(bool pressed, Vector3 position)
        {
            if (pressed && !s_Pressed) s_DownFrame = Time.frameCount + 1;
            if (!pressed && s_Pressed) s_UpFrame = Time.frameCount + 1;
            s_Pressed = pressed;
            s_Position = position;
        }

        internal static void EndFrame() { s_LastPosition = s_Position; }

        public static Vector3 mousePosition { get { return s_Position; } }
        public static bool GetMouseButton(int button) { return button == 0 && (s_Pressed || s_DownFrame == Time.frameCount); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownFrame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_UpFrame == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool multiTouchEnabled { get; set; }
        public static bool touchSupported { get { return true; } }
        public static int touchCount { get { return GetMouseButton(0) || GetMouseButtonUp(0) ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            TouchPhase phase = GetMouseButtonDown(0) ? TouchPhase.Began : GetMouseButtonUp(0) ? TouchPhase.Ended
                : s_Position != s_LastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = s_Position, deltaPosition = s_Position - s_LastPosition, phase = phase };
        }
        public static float GetAxis(string axis) { return 0f; }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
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
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        /// <summary>A setting: reachable unless the host or a test says otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.standin.game"; } }
        public static string productName { get { return "Game"; } }
        /// <summary>Set by Quit; the host ends its run when it sees it.</summary>
        public static bool isQuitting { get; private set; }

        public static void Quit()
        {
            if (isQuitting) return;
            isQuitting = true;
            Engine.Broadcast("OnApplicationQuit");
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceName { get { return "StandIn"; } }
        public static string deviceUniqueIdentifier { get { return "standin-device"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static int systemMemorySize { get { return 4096; } }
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

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v); }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key);
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_Options); }
        public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, s_Options); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static bool isDebugBuild { get { return false; } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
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
    public class Font : Object { }
    public class Mesh : Object { }
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Material source) { m_Props = new Dictionary<string, object>(source.m_Props); name = source.name; }
        public Material(Shader shader) { }
        internal Material() { }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public string[] shaderKeywords { get; set; } = new string[0];
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? (Texture)v : null; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? (float)v : 0f; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Where the data files under src/Resources are copied with the build.</summary>
        public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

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
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var prefab = new GameObject(name, true, true);
                // A text file beside a missing prefab lists children it holds before any Find, one path a line.
                if (file != null) foreach (string line in File.ReadAllLines(file)) if (line.Trim().Length > 0) prefab.transform.Find(line.Trim());
                return prefab;
            }
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, true, true).GetComponent(type);
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(RootPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { asset = Load(path, type) };
            request.Complete();
            return request;
        }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static void UnloadAsset(Object asset) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Content = new Dictionary<string, Action>();
        static string s_Pending;
        static AsyncOperation s_PendingOp;
        static Scene s_Active;

        /// <summary>The host registers what each scene holds; loading it runs that content.</summary>
        public static void RegisterScene(string name, Action content) { s_Content[name] = content; }

        public static void LoadScene(string name) { LoadSceneAsync(name); }
        public static void LoadScene(string name, LoadSceneMode mode) { LoadSceneAsync(name); }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            s_Pending = name;
            s_PendingOp = new AsyncOperation { m_Progress = 0.9f };
            return s_PendingOp;
        }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { return LoadSceneAsync(name); }
        public static Scene GetActiveScene() { return s_Active; }

        /// <summary>Runs on the frame after the load was asked for, as Unity loads scenes.</summary>
        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            var op = s_PendingOp;
            if (!op.allowSceneActivation) return;
            s_Pending = null;
            foreach (var go in Engine.AllObjects())
            {
                if (go.transform.parent == null && !go.m_KeepOnLoad) Engine.DestroyNow(go);
            }
            s_Active = new Scene { name = name };
            Action content;
            if (s_Content.TryGetValue(name, out content)) content();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no such scene");
            op.Complete();
        }
    }
}
