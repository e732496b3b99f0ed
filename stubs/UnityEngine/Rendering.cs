// Stands in for the Unity engine's renderers, materials, particles, cameras and audio: holders that
// keep what is set on them; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_declared = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();

        static Shader() { Host.Cleared += s_declared.Clear; }

        Shader(string name) { this.name = name; }

        internal static void Declare(string name)
        {
            if (!s_declared.ContainsKey(name))
                s_declared[name] = new Shader(name);
        }

        /// <summary>Null unless the host has declared the name.</summary>
        public static Shader Find(string name)
        {
            s_declared.TryGetValue(name, out Shader shader);
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!s_propertyIds.TryGetValue(name, out int id))
                s_propertyIds[name] = id = s_propertyIds.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();

        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { }

        // The renderer's own copy, as Renderer.material makes it.
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
            m_floats = new Dictionary<int, float>(source.m_floats);
        }

        public void SetFloat(int nameID, float value) { m_floats[nameID] = value; }
        public float GetFloat(int nameID) { m_floats.TryGetValue(nameID, out float value); return value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        Material m_material;

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_material == null || m_material != sharedMaterial)
                    sharedMaterial = m_material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                return m_material;
            }
            set { sharedMaterial = m_material = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] m_positions = { Vector3.zero, Vector3.forward };

        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }

        public Vector3 GetPosition(int index) => m_positions[index];
    }

    /// <summary>Keeps a point wherever its object has moved to, each frame while enabled and active.</summary>
    public class TrailRenderer : Renderer
    {
        static readonly List<TrailRenderer> s_trails = new List<TrailRenderer>();

        readonly List<Vector3> m_points = new List<Vector3>();

        static TrailRenderer()
        {
            Host.Tick += deltaTime =>
            {
                s_trails.RemoveAll(t => t == null);
                foreach (var trail in s_trails)
                    if (trail.enabled && trail.gameObject.activeInHierarchy
                        && (trail.m_points.Count == 0 || trail.m_points[trail.m_points.Count - 1] != trail.transform.position))
                        trail.m_points.Add(trail.transform.position);
            };
            Host.Cleared += s_trails.Clear;
        }

        public TrailRenderer() { s_trails.Add(this); }

        public int positionCount => m_points.Count;

        public void Clear() { m_points.Clear(); }
    }

    /// <summary>This stand-in emits nothing; it only keeps whether it was stopped.</summary>
    public class ParticleSystem : Component
    {
        public bool isStopped { get; private set; }

        public void Stop() { isStopped = true; }
    }

    /// <summary>
    /// An orthographic camera looking down -z at a 1920 x 1080 screen, seeing 15 world units above
    /// and below its position. Camera.main is the first live camera made.
    /// </summary>
    public class Camera : Behaviour
    {
        const float ScreenWidth = 1920f;
        const float ScreenHeight = 1080f;
        const float HalfHeight = 15f;

        static readonly List<Camera> s_cameras = new List<Camera>();

        static Camera() { Host.Cleared += s_cameras.Clear; }

        public Camera() { s_cameras.Add(this); }

        public static Camera main => s_cameras.Find(c => c != null && c.enabled && c.gameObject.activeInHierarchy);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            float pixelsPerUnit = ScreenHeight / 2 / HalfHeight;
            return new Vector3(ScreenWidth / 2 + offset.x * pixelsPerUnit, ScreenHeight / 2 + offset.y * pixelsPerUnit, offset.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The overlay case (no camera): a rect's position is in screen pixels, so the local point
        /// is the screen point less the rect's position.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Host: every clip it was asked to play, in order.</summary>
        public List<AudioClip> Played { get; } = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { Played.Add(clip); }
    }
}
