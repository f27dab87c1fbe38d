// Unity engine stand-in: rendering, audio, animation, particles, lightmaps, system info and the Android
// bridge, written from the game's calls. They hold their values and draw nothing; Camera projects for real
// (WorldToScreenPoint, ScreenPointToRay...) and Animation plays a clip for its length (1 s unless set).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0 }
    public enum RenderTextureFormat { ARGB32 = 0, ARGB1555 = 6 }
    public enum TextureFormat { RGB24 = 3 }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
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
        Material[] mats = new Material[0];

        public Material material
        {
            get { if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Diffuse")) }; return mats[0]; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }

        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }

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

        public float orthoGraphicSize { get { return orthographicSize; } set { orthographicSize = value; } }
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

        public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { properties["_MainTex_Offset"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", new Vector2(1f, 1f)); } set { properties["_MainTex_Scale"] = value; } }

        T Get<T>(string key, T fallback) { return properties.TryGetValue(key, out object v) ? (T)v : fallback; }

        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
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

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        // Nothing is drawn: a black PNG of the texture's size.
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            Put(header, 0, width);
            Put(header, 4, height);
            header[8] = 8;  // 8 bits per channel, RGB
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            Put(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            Put(tail, 0, (int)~crc);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            s.Write(tail, 0, 4);
        }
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
        public static bool supportsImageEffects { get { return false; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return false; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        bool playing;
        float startTime;

        // From Play until Stop, or until the clip's length has passed when the clip and its length are known.
        public bool isPlaying
        {
            get { return playing && (loop || !clip || clip.length <= 0f || (Time.time - startTime) * Math.Abs(pitch) < clip.length); }
        }

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AnimationState
    {
        public string name;
        public float length = 1f;
        public WrapMode wrapMode;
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
            get { return playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length); }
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
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.IsPlaying) return true; return false; } }
        public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.IsPlaying; }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            bool running = state.IsPlaying;
            foreach (AnimationState s in states.Values) if (s != state) s.playing = false;
            if (!running) state.Start();
            return true;
        }

        public void CrossFade(string name) { Play(name); }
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
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
