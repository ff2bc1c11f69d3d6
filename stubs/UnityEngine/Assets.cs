// Stand-in for Unity's assets: ScriptableObject and blank Sprite, Texture2D, AudioClip, Mesh,
// Material and Shader, with the MeshFilter and Renderer components that hold them. There is no
// renderer here, so they carry only what the game reads back.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A blank texture of the given size, every pixel white unless set.</summary>
    public partial class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.white;
            }
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

    }

    public partial class Sprite : Object
    {
    }

    public partial class AudioClip : Object
    {
    }

    public partial class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
        }
    }

    public partial class Mesh : Object
    {
        public Vector2[] uv { get; set; } = new Vector2[0];

        internal Mesh Copy()
        {
            return new Mesh { name = name, uv = (Vector2[])uv.Clone() };
        }
    }

    public partial class MeshFilter : Component
    {
        [SerializeField] Mesh m_SharedMesh;
        bool instanced;

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set { m_SharedMesh = value; instanced = false; }
        }

        /// <summary>The first read makes a copy for this object, as Unity does.</summary>
        public Mesh mesh
        {
            get
            {
                if (!instanced)
                {
                    m_SharedMesh = m_SharedMesh == null ? new Mesh() : m_SharedMesh.Copy();
                    instanced = true;
                }
                return m_SharedMesh;
            }
            set { m_SharedMesh = value; instanced = true; }
        }
    }

    public partial class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_SharedMaterial;
        Material instanceMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isVisible { get; internal set; }

        /// <summary>The first read makes a copy for this object, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (instanceMaterial == null)
                {
                    instanceMaterial = m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial);
                    m_SharedMaterial = instanceMaterial;
                }
                return instanceMaterial;
            }
            set { instanceMaterial = value; m_SharedMaterial = value; }
        }

    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
