// Unity engine stand-in: rendering, audio, animation, particles, lightmaps, system info and the Android
// bridge, written from the game's calls. They hold their values and draw nothing; Camera projects for real
// (WorldToScreenPoint, ScreenPointToRay...) and Animation plays a clip for its length (1 s unless set).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Camera's conversions all rest on HalfView, and the world-to-screen pair also rests on
    /// ToCamera, so a projection change there moves every one of them; AnimationState counts its
    /// time from Time.time since Start or since speed or time was last set, scaled by speed.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0 }
    public enum RenderTextureFormat { ARGB32 = 0, ARGB1555 = 6 }
    public enum TextureFormat { RGB24 = 3 }
    public enum AnimationBlendMode { Blend = 0 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture;
        float aspectSet;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.LiveComponents())
                    if (c is Camera cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        // The screen's width over height unless set.
        public float aspect { get { return aspectSet > 0f ? aspectSet : (float)Screen.width / Screen.height; } set { aspectSet = value; } }

        /// <summary>
        /// Does nothing with its arguments, where Unity makes the camera render with the
        /// replacement shader.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag) { }

        // Camera space as Unity's: x right, y up, z along the view (transform.forward); scale is ignored.
        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        // Half the view's width and height at depth z (perspective) or in world units (orthographic).
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = ToCamera(position);
            Vector2 half = HalfView(p.z);
            return new Vector3(0.5f + 0.5f * p.x / half.x, 0.5f + 0.5f * p.y / half.y, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;

        public Material material
        {
            get { if (mat == null) mat = new Material(Shader.Find("Diffuse")); return mat; }
            set { mat = value; }
        }

        // No mesh: a unit box at the transform, scaled with it.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
        public float endWidth = 1f;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        bool playing;
        public float playbackSpeed = 1f;

        public bool isPlaying { get { return playing; } }

        // A particle system always has its renderer, as in Unity.
        public new Renderer renderer
        {
            get { Renderer r = GetComponent<Renderer>(); return r ? r : gameObject.AddComponent<ParticleSystemRenderer>(); }
        }

        /// <summary>
        /// isPlaying stays true until Stop; in Unity a system that does not loop stops playing by
        /// itself once its particles are done.
        /// </summary>
        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
    }

    public class Projector : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 10f;
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public int ignoreLayers;
        public Material material;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();

        public bool isSupported { get { return true; } }

        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s) || !s) shaders[name] = s = new Shader { name = name };
            return s;
        }

        public static void SetGlobalColor(string propertyName, Color color) { globalColors[propertyName] = color; }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }

        // From shader source: the shader is named by the first quoted string (Shader "Name" {...}).
        public Material(string contents)
        {
            string[] parts = contents.Split('"');
            shader = Shader.Find(parts.Length > 1 ? parts[1] : "");
            name = shader.name;
        }

        public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { properties["_MainTex_Offset"] = value; } }

        T Get<T>(string key, T fallback) { return properties.TryGetValue(key, out object v) ? (T)v : fallback; }

        public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>
        /// Empty, so no pixels arrive, where Unity copies them from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        // Nothing is drawn and the renderer is not rebuilt: there is no image to encode.
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public bool useMipMap;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Neither overload copies anything, where Unity renders source into dest, through mat when
        /// given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class LightmapData { }
    public class LightProbes : Object { }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
        public static LightProbes lightProbes;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed answers, not the device's: Unity reports what the hardware supports and how much
        /// memory it has.
        /// </summary>
        public static bool supportsImageEffects { get { return false; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return false; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        bool playing;

        // No clip is held: playing from Play until Stop.
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class AnimationState
    {
        public string name;
        public float length = 1f;
        public AnimationBlendMode blendMode;
        internal bool playing;
        float speedValue = 1f, startTime, startOffset;

        public float speed
        {
            get { return speedValue; }
            set { startOffset = time; startTime = Time.time; speedValue = value; }
        }

        public float time
        {
            get { return playing ? startOffset + (Time.time - startTime) * speedValue : 0f; }
            set { startOffset = value; startTime = Time.time; }
        }

        internal void Start() { playing = true; startOffset = 0f; startTime = Time.time; }

        internal bool IsPlaying
        {
            get { return playing && time < length; }
        }

        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    // Holds a state per clip name, made on first use; playing one clip stops the others (a clip still
    // running goes on, as CrossFade does).
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // Any name gets a state here, where Unity's indexer gives null for a clip it does
                // not hold.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.IsPlaying) return true; return false; } }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            bool running = state.IsPlaying;
            foreach (AnimationState s in states.Values) if (s != state) s.playing = false;
            if (!running) state.Start();
            // Always true, where Unity returns false when the clip cannot be played.
            return true;
        }

        /// <summary>
        /// Switches at once and ignores fadeLength, where Unity blends to the clip over fadeLength
        /// seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }

        internal override void AfterClone()
        {
            Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> p in states) copy[p.Key] = p.Value.Copy();
            states = copy;
        }
    }

    // No Android activity exists here: calls do nothing and answer default values.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
