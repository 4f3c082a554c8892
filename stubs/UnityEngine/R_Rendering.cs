// Stand-in for Unity's rendering assets: Texture, Texture2D, RenderTexture, Graphics, Shader, Material, Mesh, Sprite (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    // ================================================
    // TEXTURES
    // ================================================

    /// <summary>A width x height block of pixels, bottom row first.</summary>
    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;
        private Color[] _pixels;

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public virtual int width => m_Width;
        public virtual int height => m_Height;

        internal Color[] pixels
        {
            get
            {
                int count = Math.Max(0, width * height);
                if (_pixels == null || _pixels.Length != count)
                {
                    _pixels = new Color[count];
                }
                return _pixels;
            }
        }

        internal Color PixelAt(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return Color.clear;
            }
            return pixels[y * width + x];
        }

        internal void ReleasePixels()
        {
            _pixels = null;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        /// <summary>Copies a block of RenderTexture.active into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture active = RenderTexture.active;
            if (active == null)
            {
                return;
            }

            int x0 = (int)source.x;
            int y0 = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, active.PixelAt(x0 + x, y0 + y));
                }
            }
        }

        /// <summary>Uploads SetPixel/ReadPixels changes to the GPU; nothing to upload here.</summary>
        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture()
        {
            Engine.Resetting += () => active = null;
        }

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null)
            {
                return;
            }
            if (active == temp)
            {
                active = null;
            }
            temp.Release();
        }

        public void Release()
        {
            ReleasePixels();
        }

        public void MarkRestoreExpected()
        {
        }

        internal void Fill(Color color)
        {
            Color[] target = pixels;
            for (int i = 0; i < target.Length; i++)
            {
                target[i] = color;
            }
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws source over the whole of dest (nearest pixel) and leaves dest active. A material
        /// receives the source as its main texture, as its shader would read it; shaders
        /// themselves do not run here.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (mat != null)
            {
                mat.mainTexture = source;
            }
            Blit(source, dest);
        }

        public static void Blit(Texture source, RenderTexture dest)
        {
            if (dest != null && source != null && source.width > 0 && source.height > 0)
            {
                for (int y = 0; y < dest.height; y++)
                {
                    for (int x = 0; x < dest.width; x++)
                    {
                        dest.pixels[y * dest.width + x] = source.PixelAt(x * source.width / dest.width, y * source.height / dest.height);
                    }
                }
            }
            RenderTexture.active = dest;
        }
    }

    // ================================================
    // MATERIALS
    // ================================================

    public class Shader : Object
    {
        private Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>Every shader name is known here, so this never returns null for a name.</summary>
        public static Shader Find(string name)
        {
            return string.IsNullOrEmpty(name) ? null : new Shader(name);
        }
    }

    /// <summary>
    /// Named colours and textures with offsets; "_Color" (default white) is color and "_MainTex"
    /// is mainTexture.
    /// </summary>
    public class Material : Object
    {
        private const string ColorProperty = "_Color";
        private const string MainTextureProperty = "_MainTex";

        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color> { { ColorProperty, Color.white } };
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : string.Empty;
        }

        public Color color
        {
            get => GetColor(ColorProperty);
            set => SetColor(ColorProperty, value);
        }

        public Texture mainTexture
        {
            get => GetTexture(MainTextureProperty);
            set => SetTexture(MainTextureProperty, value);
        }

        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        /// <summary>A colour never set reads as clear (black, alpha 0).</summary>
        public Color GetColor(string name)
        {
            return _colors.TryGetValue(name, out Color value) ? value : Color.clear;
        }

        public void SetTexture(string name, Texture value)
        {
            _textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return _textures.TryGetValue(name, out Texture value) ? value : null;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return _offsets.TryGetValue(name, out Vector2 value) ? value : Vector2.zero;
        }
    }

    // ================================================
    // MESHES AND SPRITES
    // ================================================

    /// <summary>
    /// Vertex positions with one colour per vertex; the arrays are copied in and out as in Unity.
    /// </summary>
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Color[] _colors = new Color[0];

        /// <summary>The filter whose mesh getter made this copy; other filters copy it again.</summary>
        internal MeshFilter instanceOwner;

        public Mesh()
        {
        }

        public int vertexCount => _vertices.Length;

        /// <summary>Setting fewer or more vertices than before drops the colours.</summary>
        public Vector3[] vertices
        {
            get => (Vector3[])_vertices.Clone();
            set
            {
                Vector3[] next = value ?? new Vector3[0];
                if (next.Length != _vertices.Length)
                {
                    _colors = new Color[0];
                }
                _vertices = (Vector3[])next.Clone();
            }
        }

        /// <summary>Empty, or one colour per vertex; an array of another length is refused.</summary>
        public Color[] colors
        {
            get => (Color[])_colors.Clone();
            set
            {
                Color[] next = value ?? new Color[0];
                if (next.Length != 0 && next.Length != _vertices.Length)
                {
                    Debug.LogError("Mesh.colors is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                    return;
                }
                _colors = (Color[])next.Clone();
            }
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy._vertices = (Vector3[])_vertices.Clone();
            copy._colors = (Color[])_colors.Clone();
            return copy;
        }
    }

    /// <summary>A rectangle of a texture, drawn by SpriteRenderer and Image; nothing here reads its texture, rect or pivot.</summary>
    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }
}
