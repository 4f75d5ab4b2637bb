// Stand-in for Unity's physics, rendering, audio, animation, web and Android modules. There is no
// physics engine, renderer or audio output: these components only hold their values. Contacts a
// physics engine would report come from the host (Collision's public constructor), and
// AndroidJavaObject hands each call to the stand-in registered for its Java class.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// The components keep the values set on them without simulating, drawing or playing anything,
    /// and the notes below mark the members that answer differently from Unity.
    /// </summary>
    public static class Physics
    {
        /// <summary>No geometry: a ray finds nothing.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            return false;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
    }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float drag { get; set; }
        public float angularDrag { get; set; }
        public float mass { get; set; } = 1f;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>No geometry: the closest point is the collider's own position.</summary>
        public Vector3 ClosestPoint(Vector3 position) { return transform.position; }
    }
    public class MeshCollider : Collider { }

    public class Collision
    {
        /// <summary>A contact the host reports in place of a physics engine.</summary>
        public Collision(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
        }
        public GameObject gameObject { get; private set; }
        public Collider collider { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.Linear;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color fogColor { get; set; }
    }


    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.AllObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                }
                return null;
            }
        }
        public Color backgroundColor { get; set; } = Color.black;
        public float depth { get; set; }
    }


    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;
        public Material material
        {
            // Unity returns a copy of the shared material, but here the first read makes a new,
            // empty Material named after the object, and later reads return that same one.
            get { return m_Material ?? (m_Material = new Material { name = name }); }
            set { m_Material = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        /// <summary>A clip plays for its length (or until stopped when looping); nothing is heard.</summary>
        public bool isPlaying
        {
            // Pitch is not taken into account, unlike Unity, where a clip at pitch 2 ends in half
            // its length.
            get { return m_Playing && clip != null && (loop || Time.time - m_StartTime < clip.length); }
        }
        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }
        public void Stop() { m_Playing = false; }
    }


    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        /// <summary>
        /// This does nothing, unlike Unity, which switches the state; speed is stored but never
        /// used.
        /// </summary>
        public void Play(string stateName) { }
    }

    /// <summary>Unity's legacy web request, done with HttpClient.</summary>
    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly Task m_Task;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = Send(url, postData, headers);
        }

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                var response = await s_Client.SendAsync(request).ConfigureAwait(false);
                bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        /// <summary>
        /// Unity reports partial download progress, but here it jumps from 0 to 1 when the request
        /// finishes.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>A Java class's stand-in: it answers the calls made through AndroidJavaObject.</summary>
    public interface IAndroidJavaStandIn
    {
        object Call(string methodName, object[] args);
    }

    public class AndroidJavaObject
    {
        /// <summary>The stand-ins for the Java classes the game creates, by class name.</summary>
        public static readonly Dictionary<string, Func<object[], IAndroidJavaStandIn>> StandIns =
            new Dictionary<string, Func<object[], IAndroidJavaStandIn>>
            {
                { Sdk.ToutiaoAdsPlugin.ClassName, args => new Sdk.ToutiaoAdsPlugin() },
            };

        readonly IAndroidJavaStandIn m_StandIn;
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Func<object[], IAndroidJavaStandIn> create;
            if (StandIns.TryGetValue(className, out create)) m_StandIn = create(args);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            // Unity's constructor already throws for an unknown class, but here the failure comes
            // only at the first call.
            if (m_StandIn == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + m_ClassName);
            }
            object r = m_StandIn.Call(methodName, args);
            return r == null ? default(T) : (T)r;
        }

    }

}
