// Stand-in for part of Unity (UnityEngine, UnityEngine.Rendering): rendering holders that keep the values set on them
// (Material, Shader, Texture/Texture2D, Sprite, Mesh, MeshFilter, Renderer kinds, Canvas, CanvasRenderer,
// ParticleSystem, Animator) and Camera with a plain pinhole model (vertical fieldOfView, Screen.width/height, screen
// origin bottom-left) for the screen/world conversions.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}

namespace UnityEngine
{
    public enum DepthTextureMode { Depth = 1 }
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1 }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>A shader object of that name (every name is known here).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name ?? "", out s)) { s = new Shader { name = name ?? "" }; s_Shaders[s.name] = s; }
            return s;
        }
    }

    /// <summary>Keeps the colours and texture offsets set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { name = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_Offsets) m_Offsets[kv.Key] = kv.Value;
        }

        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        /// <summary>Colour of the property; white when never set.</summary>
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return m_Offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                rect = rect,
                name = texture != null ? texture.name : "",
            };
        }
    }

    /// <summary>Nothing is drawn, so no geometry is kept.</summary>
    public sealed class Mesh : Object
    {
        public void CombineMeshes(CombineInstance[] combine) { }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        /// <summary>The filter's mesh (a new one when none is set).</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh { name = name };
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; else m_Materials = (Material[])m_Materials.Clone(); m_Materials[0] = value; m_Instanced = false; }
        }

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; } }

        /// <summary>Like Unity: the first read gives the renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    Material shared = sharedMaterial;
                    var own = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material((Shader)null);
                    if (m_Materials.Length == 0) m_Materials = new Material[1];
                    m_Materials[0] = own;
                    m_Instanced = true;
                }
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// Camera holder. ScreenPointToRay/WorldToScreenPoint use a pinhole model around the
    /// camera transform: vertical fieldOfView, Screen.width/height, screen origin bottom-left.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public DepthTextureMode depthTextureMode { get; set; }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.s_Cameras)
                    if (!c.m_Destroyed && c.m_Enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float HalfH { get { return Screen.height * 0.5f; } }

        // camera-space point (x right, y up, z forward) at view depth z for a screen point
        Vector3 ScreenToCamera(Vector3 p, float z)
        {
            float nx = (p.x - Screen.width * 0.5f) / HalfH;
            float ny = (p.y - Screen.height * 0.5f) / HalfH;
            return new Vector3(nx * TanHalf * z, ny * TanHalf * z, z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            return new Ray(t.position, t.rotation * ScreenToCamera(pos, 1f));
        }

        /// <summary>Screen pixels (origin bottom-left); z = depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 c = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = Math.Abs(c.z) < 1E-6f ? 1E-6f : c.z;
            float nx = c.x / (z * TanHalf), ny = c.y / (z * TanHalf);
            return new Vector3(Screen.width * 0.5f + nx * HalfH, Screen.height * 0.5f + ny * HalfH, c.z);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }

        internal bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() != null) return false;
                return true;
            }
        }
    }

    public sealed class CanvasRenderer : Component
    {
        public void SetAlpha(float alpha) { }
    }

    /// <summary>Particle holder: nothing is drawn.</summary>
    public sealed class ParticleSystem : Component
    {
        public void Play() { }
    }

    /// <summary>Animator holder: keeps the triggers set on it.</summary>
    public sealed class Animator : Behaviour
    {
        readonly HashSet<string> m_Triggers = new HashSet<string>();

        public void SetTrigger(string name) { m_Triggers.Add(name); }
    }
}
