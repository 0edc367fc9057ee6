// Stand-in for Unity's low-level drawing: Graphics, GL and MaterialPropertyBlock. Nothing is drawn; the calls are
// accepted and the values set are kept where the code reads them back.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Graphics
    {
        public static GraphicsTier activeTier { get; set; }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public static class GL
    {
        public const int LINES = 1;
        public const int LINE_STRIP = 2;
        public const int TRIANGLES = 4;
        public const int QUADS = 7;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadPixelMatrix()
        {
        }

        public static void Viewport(Rect pixelRect)
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex(Vector3 v)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }

        public static void TexCoord2(float x, float y)
        {
        }
    }

    public sealed class MaterialPropertyBlock
    {
        public void SetFloat(string name, float value)
        {
        }

        public void SetVector(string name, Vector4 value)
        {
        }
    }
}
