// Stand-in for Unity's asset types: textures, sprites, materials, fonts, text assets. They hold a name and the
// few values read from them; nothing is drawn. A missing art file loads as a blank one of these (Resources).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity uses them for the pixel
        /// format and mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Does nothing in this stub; Unity copies the pixels from the active render target into
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Does nothing in this stub; Unity uploads changed pixels to the GPU here.
        /// </summary>
        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.pixelsPerUnit = pixelsPerUnit;
            s.name = texture == null ? "" : texture.name;
            return s;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public void SetPass(int pass)
        {
        }

        /// <summary>
        /// This and the other Set calls discard their value, whereas Unity stores it on the named
        /// shader property.
        /// </summary>
        public void SetFloat(string property, float value)
        {
        }

        public void SetColor(string property, Color value)
        {
        }

        public void SetTexture(string property, Texture value)
        {
        }

        public void SetVector(string property, Vector4 value)
        {
        }

        public void SetInt(string property, int value)
        {
        }

        /// <summary>
        /// Returns the main colour whatever property is named, unlike Unity, which reads that
        /// property.
        /// </summary>
        public Color GetColor(string property)
        {
            return color;
        }

        /// <summary>
        /// Always false here; Unity answers true when the shader has the property.
        /// </summary>
        public bool HasProperty(string property)
        {
            return false;
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with the name, while Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        public static void SetGlobalFloat(string name, float value)
        {
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
        }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
        public int fontSize { get { return 16; } }

        // Glyph metrics of a plain fixed-pitch font (the font file is missing art): advance = 0.6 of the size
        // (one em for wide characters).
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            int s = size > 0 ? size : fontSize;
            info = new CharacterInfo { index = ch, size = s, advance = (int)System.Math.Round(ch > 0x2E80 ? s : s * 0.6f) };
            // Always true here, whereas Unity gives false for a character not yet in the font
            // texture.
            return true;
        }
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public int advance { get; set; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
            content = System.Text.Encoding.UTF8.GetString(bytes);
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }

    public enum FilterMode
    {
        Point = 0
    }

    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public enum TextureFormat
    {
        RGBAHalf = 17
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4,
        LowerCenter = 7
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size
        {
            get { return extents * 2f; }
            set { extents = value * 0.5f; }
        }

        public Vector3 min
        {
            get { return center - extents; }
        }

        public Vector3 max
        {
            get { return center + extents; }
        }

        public bool Contains(Vector3 p)
        {
            Vector3 a = min;
            Vector3 b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
    }
}
