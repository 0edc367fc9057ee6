// Stand-in for Unity's renderers and drawing types: Renderer and its kinds (sprite, mesh, skinned mesh, particle,
// line), TextMesh, Mesh, MeshFilter, RenderTexture, GL and Graphics. They keep the values set on them; nothing is
// drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        private Material _material;

        // As in Unity, reading the material of a renderer that has none gives it one of its own.
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material((Shader)null);
                }
                return _material;
            }
            set { _material = value; }
        }
        /// <summary>
        /// These arrays are kept apart from material here, while in Unity material is the first
        /// entry of materials.
        /// </summary>
        public Material[] materials { get; set; } = new Material[0];
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>
        /// The block is ignored here; Unity applies its property overrides to this renderer.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public enum ParticleSystemRenderMode
    {
        Stretch = 1
    }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public float lengthScale { get; set; } = 2f;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Length; i++)
            {
                points[i] = positions[i];
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : Object
    {
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }
        public float offsetZ { get; set; }
    }

    public enum RenderTextureFormat
    {
        ARGBHalf = 2
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            // Depth and format are dropped, and Release does nothing, whereas Unity uses them for
            // the GPU texture that Release frees.
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }

        public bool useMipMap { get; set; }

        public void Release()
        {
        }
    }
}
