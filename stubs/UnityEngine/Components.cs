// Stand-in for the Unity engine (UnityEngine): rendering, sound, animation, light, particle and physics components. Nothing is drawn,
// played or simulated; each keeps the values set on it so the game's code runs and a host can read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second here, while Unity gives the length of the loaded audio.
        /// </summary>
        public float length = 1;
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// An unknown name creates and caches a new Shader here, so this never gives null. Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { Shader s; return shaders.TryGetValue(name, out s) ? s : shaders[name] = new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        private Material[] shared = { new Material() };
        public bool enabled = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        /// <summary>
        /// This hands back the shared Material itself, so changes reach every renderer holding it.
        /// Unity's material getter gives this renderer its own copy on first use.
        /// </summary>
        public Material material { get { return shared[0]; } set { shared[0] = value; } }
        public Material[] materials { get { return shared; } set { shared = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class CapsuleCollider : Collider { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>()) if (camera.tag == "MainCamera") return camera;
                return null;
            }
        }
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows;
        public Rendering.LightShadowResolution shadowResolution;
        public float range = 10;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even with no clip set. In Unity it turns false when the
        /// clip ends or when there is nothing to play.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.duration; } }
            public float gravityModifierMultiplier { get { return system.gravity; } set { system.gravity = value; } }
        }

        internal bool emitting = true;
        internal float duration = 5, gravity;
        public MainModule main { get { return new MainModule { system = this }; } }
        public bool isPlaying { get; private set; }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Editor-only drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // Immediate-mode UI: nothing is drawn.
    public static class GUI
    {
        public static void Box(Rect position, string text) { }
    }

    // Keeps its parameters; a trigger stays set as a true bool. No animation runs.
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        /// <summary>
        /// Ids come from the .NET string hash, so they are not Unity's numbers and may change from
        /// one run to the next.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && (bool)v; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { object v; return parameters.TryGetValue(id, out v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { parameters[id] = value; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
}
