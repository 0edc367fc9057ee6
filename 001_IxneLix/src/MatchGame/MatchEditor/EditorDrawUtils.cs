/*
 * Draws editor overlays with Unity's immediate-mode GL calls: outlines, filled quads, lines, grids
 * and textured quads, in pixel coordinates set up by GL.LoadPixelMatrix with the origin at the
 * bottom-left. Two lazily created materials are shared across calls: a line-color one for
 * untextured shapes and a texture one whose _MainTex is swapped per draw. The methods follow one
 * pattern: check Enabled, ensure the material, SetPass, push the matrix, load the pixel matrix,
 * emit vertices between Begin and End, then pop. The InView variants also remap the rectangle and
 * set GL.Viewport to the view rectangle.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorDrawUtils
    {
        /// <summary>
        /// Untextured material built from the shader named Custom/LineColored on first use and
        /// reused afterwards; if it is still null after InitMaterial, the methods that call
        /// InitMaterial return without drawing.
        /// </summary>
        static Material _s_Material = null;
        /// <summary>
        /// Textured material built from Custom/GLTexture on first use; its _MainTex is replaced on
        /// each texture draw, so the last image drawn stays bound until the next one.
        /// </summary>
        static Material _s_TexMaterial = null;
        /// <summary>
        /// Global switch: when false, every draw method returns at once, except DrawQuad called
        /// with always set to true.
        /// </summary>
        public static bool Enabled = true;
        /// <summary>
        /// Screen size written by the InView methods at the start of each call and read back only
        /// within that same call.
        /// </summary>
        static float _screenWidth = 0.0f;
        static float _screenHeight = 0.0f;


        /// <summary>
        /// Fills rect with color as one quad in pixel coordinates, x and y being its bottom-left
        /// corner under the pixel matrix.
        /// </summary>
        public static void DrawRect(Rect rect, Color color)
        {
            if (!Enabled)
                return;

            if (_s_Material == null)
            {
                _s_Material = new Material(Shader.Find("Custom/LineColored"));
            }
            // SetPass binds the material's first pass; it comes before GL.Begin so the vertices
            // below are shaded by this material.
            _s_Material.SetPass(0);

            // Pushing here and popping at the end keeps the pixel matrix loaded below from
            // carrying into other GL drawing.
            GL.PushMatrix();

            GL.LoadPixelMatrix();
            GL.Begin(GL.QUADS);

            GL.Color(color);

            GL.Vertex3(rect.x, rect.y, 0);
            GL.Vertex3(rect.x, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0);
            GL.Vertex3(rect.x, rect.y, 0);

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Fills a red quad with corners taken in the order startpos, endPos, endOffset,
        /// startOffset, so the four points must be given in order around the shape; they are used
        /// as pixel coordinates.
        /// </summary>
        public static void DrawRect(Vector3 startpos,Vector3 endPos,Vector3 startOffset,Vector3 endOffset)
        {
            if (!Enabled)
                return;

            if (_s_Material == null)
            {
                _s_Material = new Material(Shader.Find("Custom/LineColored"));
            }
            _s_Material.SetPass(0);

            GL.PushMatrix();
           
           GL.LoadPixelMatrix();
            GL.Begin(GL.QUADS);

            GL.Color(Color.red);
           
            GL.Vertex(startpos);
            GL.Vertex(endPos);
            GL.Vertex(endOffset);
            GL.Vertex(startOffset);
            GL.Vertex(startpos);

            GL.End();
            GL.PopMatrix();
        }

        public static void DrawLine(Vector2 startPos, Vector2 endPos, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);

            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);

            GL.Color(color);

            GL.Vertex3(startPos.x, startPos.y, 0);
            GL.Vertex3(endPos.x, endPos.y, 0);

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Draws grid lines over rect starting at the offset and stepping by the grid sizes;
        /// horizontal lines reach extendX further left and vertical lines reach extendY further up.
        /// Both steps must be positive, or the loops never end.
        /// </summary>
        public static void DrawGrid(Rect rect, Color color, Vector2 offset, float gridSizeX, float gridSizeY,
            float extendX, float extendY)
        {
            if (!Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);

            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);

            GL.Color(color);

            float y = rect.y + offset.y;
            // The 3-pixel slack lets a line falling exactly on the far edge survive float drift:
            // with rect.y 0, height 100, offset 0 and step 25, lines land at 0, 25, 50, 75 and
            // 100, since 100 is below 103.
            while (y < rect.y + rect.height + 3)
            {
                GL.Vertex3(rect.x - extendX, y, 0);
                GL.Vertex3(rect.x + rect.width, y, 0);
                y += gridSizeY;
            }
            float x = rect.x + offset.x;
            while (x < rect.x + rect.width + 3)
            {
                GL.Vertex3(x, rect.y, 0);
                GL.Vertex3(x, rect.y + rect.height + extendY, 0);
                x += gridSizeX;
            }

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// 绘制相机观察下的网格
        /// </summary>
        public static void DrawGrid(Rect rect, Color color, float gridSizeX, float gridSizeY)
        {
            if (!Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);

            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);

            GL.Color(color);

            // Cell counts come from how many whole cells fit; a 252-wide rect with 84-pixel cells
            // gives 3 columns and so 4 vertical lines, at x, x+84, x+168 and x+252.
            float columnCount = rect.width / gridSizeX;
            float rowCount = rect.height / gridSizeY;

            int columnCount_Int = Mathf.FloorToInt(columnCount);
            int rowCount_Int = Mathf.FloorToInt(rowCount);

            // A quotient just under a whole number, such as 2.9999998 from float error, floors to
            // 2 with a remainder near 1; this bumps it to 3 so the last cell is kept.
            if (Mathf.Approximately(1.0f, columnCount - columnCount_Int))
            {
                columnCount_Int += 1;
            }
            if (Mathf.Approximately(1.0f, rowCount - rowCount_Int))
            {
                rowCount_Int += 1;
            }

            // Lines stop at the last whole cell, not at the rect edge: a 260-wide rect with
            // 84-pixel cells still ends its horizontal lines at x+252.
            float width = rect.x + columnCount_Int * gridSizeX;
            float height = rect.y + rowCount_Int * gridSizeY;

            for (int i = 0; i < columnCount_Int + 1; i++)
            {
                GL.Vertex3(rect.x + (i * gridSizeX), rect.y, 0);

                GL.Vertex3(rect.x + (i * gridSizeX), height, 0);
            }
            for (int i = 0; i < rowCount_Int + 1; i++)
            {
                GL.Vertex3(rect.x, rect.y + (i * gridSizeY), 0);
                GL.Vertex3(width, rect.y + (i * gridSizeY), 0);
            }

            GL.End();
            GL.PopMatrix();
        }

        public static void DrawQuadInView(Rect viewRect, Rect rect, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            // The rect is moved relative to the view origin and scaled by screen size over view
            // size. On a 1920x1080 screen with viewRect (100, 50, 960, 540), both scales are 2,
            // and rect (300, 150, 40, 40) becomes (400, 200, 80, 80). Rect is a struct, so the
            // caller's value is untouched.
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
            float scaleW = _screenWidth / viewRect.width;
            float scaleH = _screenHeight / viewRect.height;
            rect.x -= viewRect.x;
            rect.y -= viewRect.y;

            rect.x *= scaleW;
            rect.y *= scaleH;

            rect.width *= scaleW;
            rect.height *= scaleH;

            _s_Material.SetPass(0);

            GL.PushMatrix();

            GL.LoadPixelMatrix();
            // Setting the viewport to viewRect shrinks the pixel space into the view when that
            // space spans the screen, which the scaling above offsets.
            GL.Viewport(viewRect);

            GL.Begin(GL.LINE_STRIP);

            GL.Color(color);

            GL.Vertex3(rect.x, rect.y, 0);
            GL.Vertex3(rect.x, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0);
            GL.Vertex3(rect.x, rect.y, 0);

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Outlines rect; passing always as true draws it even while Enabled is false.
        /// </summary>
        public static void DrawQuad(Rect rect, Color color, bool always = false)
        {
            if (!always && !Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);

            GL.PushMatrix();

            GL.LoadPixelMatrix();

            GL.Begin(GL.LINE_STRIP);

            GL.Color(color);

            // Five vertices in a line strip give four edges; the last one returns to the first
            // corner and closes the outline.
            GL.Vertex3(rect.x, rect.y, 0);
            GL.Vertex3(rect.x, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0);
            GL.Vertex3(rect.x, rect.y, 0);

            GL.End();
            GL.PopMatrix();
        }

        public static void DrawFilledQuadInView(Rect viewRect, Rect rect, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
            float scaleW = _screenWidth / viewRect.width;
            float scaleH = _screenHeight / viewRect.height;

            rect.x -= viewRect.x;
            rect.y -= viewRect.y;

            rect.x *= scaleW;
            rect.y *= scaleH;

            rect.width *= scaleW;
            rect.height *= scaleH;

            _s_Material.SetPass(0);

            GL.PushMatrix();

            GL.LoadPixelMatrix();

            GL.Viewport(viewRect);

            GL.Begin(GL.QUADS);

            GL.Color(color);

            GL.Vertex3(rect.x, rect.y, 0);
            GL.Vertex3(rect.x, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0);
            GL.Vertex3(rect.x, rect.y, 0);

            GL.End();
            GL.PopMatrix();
        }

        public static void DrawFilledQuad(Rect rect, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);

            GL.PushMatrix();

            GL.LoadPixelMatrix();

            GL.Begin(GL.QUADS);

            GL.Color(color);

            GL.Vertex3(rect.x, rect.y, 0);
            GL.Vertex3(rect.x, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0);
            GL.Vertex3(rect.x, rect.y, 0);

            GL.End();
            GL.PopMatrix();
        }

        public static void DrawTextureinView(Texture image, Rect viewRect, Rect rect)
        {
            if (!Enabled)
                return;

            InitTexMaterial();
            if (_s_TexMaterial == null)
                return;

            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
            float scaleW = _screenWidth / viewRect.width;
            float scaleH = _screenHeight / viewRect.height;

            rect.x -= viewRect.x;
            rect.y -= viewRect.y;

            rect.x *= scaleW;
            rect.y *= scaleH;

            rect.width *= scaleW;
            rect.height *= scaleH;

            // The texture is set before SetPass so the bound pass samples this image.
            _s_TexMaterial.SetTexture("_MainTex", image);
            _s_TexMaterial.SetPass(0);

            GL.PushMatrix();

            GL.LoadPixelMatrix();

            GL.Viewport(viewRect);

            // Draw Vertex
            GL.Begin(GL.TRIANGLES);
            {
                // Two triangles cover the rect with UV (0,0) at its x, y corner; because the pixel
                // matrix runs y upward, v rises toward y + height.
                GL.Color(Color.white);
                GL.TexCoord2(0, 0);
                GL.Vertex3(rect.x, rect.y, 0);

                GL.TexCoord2(1, 0);
                GL.Vertex3(rect.x + rect.width, rect.y, 0);

                GL.TexCoord2(0, 1);
                GL.Vertex3(rect.x, rect.y + rect.height, 0);

                GL.TexCoord2(0, 1);
                GL.Vertex3(rect.x, rect.y + rect.height, 0);

                GL.TexCoord2(1, 0);
                GL.Vertex3(rect.x + rect.width, rect.y, 0);

                GL.TexCoord2(1, 1);
                GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            }
            GL.End();

            GL.PopMatrix();
        }

        /// <summary>
        /// Draws the same textured quad as DrawTextureinView, but in plain pixel coordinates, with
        /// no remapping and no viewport change.
        /// </summary>
        public static void DrawTexture(Texture image, Rect rect)
        {
            if (!Enabled)
                return;

            InitTexMaterial();
            if (_s_TexMaterial == null)
                return;

            _s_TexMaterial.SetTexture("_MainTex", image);
            _s_TexMaterial.SetPass(0);

            GL.PushMatrix();

            GL.LoadPixelMatrix();

            GL.Begin(GL.TRIANGLES);
            {
                GL.Color(Color.white);
                GL.TexCoord2(0, 0);
                GL.Vertex3(rect.x, rect.y, 0);

                GL.TexCoord2(1, 0);
                GL.Vertex3(rect.x + rect.width, rect.y, 0);

                GL.TexCoord2(0, 1);
                GL.Vertex3(rect.x, rect.y + rect.height, 0);

                GL.TexCoord2(0, 1);
                GL.Vertex3(rect.x, rect.y + rect.height, 0);

                GL.TexCoord2(1, 0);
                GL.Vertex3(rect.x + rect.width, rect.y, 0);

                GL.TexCoord2(1, 1);
                GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            }
            GL.End();

            GL.PopMatrix();
        }

        public static void DrawLineInView(Rect viewRect, Rect rect, int p_idx, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();
            if (_s_Material == null)
                return;

            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
            float scaleW = _screenWidth / viewRect.width;
            float scaleH = _screenHeight / viewRect.height;

            rect.x -= viewRect.x;
            rect.y -= viewRect.y;

            rect.x *= scaleW;
            rect.y *= scaleH;

            rect.width *= scaleW;
            rect.height *= scaleH;

            _s_Material.SetPass(0);

            GL.PushMatrix();

            GL.LoadPixelMatrix();
            GL.Viewport(viewRect);

            GL.Begin(GL.LINES);

            GL.Color(color);

            // p_idx picks one edge of the remapped rect: 0 the edge at y + height, 1 the edge at x
            // + width, 2 the edge at y, 3 the edge at x; any other value emits no vertices.
            if (p_idx == 0)
            {
                GL.Vertex3(rect.x, rect.y + rect.height, 0);
                GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            }
            else if(p_idx == 1)
            {
                GL.Vertex3(rect.x + rect.width, rect.y, 0);
                GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);
            }
            else if (p_idx == 2)
            {
                GL.Vertex3(rect.x, rect.y, 0);
                GL.Vertex3(rect.x + rect.width, rect.y, 0);
            }
            else if (p_idx == 3)
            {
                GL.Vertex3(rect.x, rect.y, 0);
                GL.Vertex3(rect.x, rect.y + rect.height, 0);
            }

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Builds the shared line material only when none exists yet, so repeated calls reuse it.
        /// </summary>
        private static void InitMaterial()
        {
            if (_s_Material == null)
            {
                _s_Material = new Material(Shader.Find("Custom/LineColored"));
            }
        }

        private static void InitTexMaterial()
        {
            if (_s_TexMaterial == null)
            {
                _s_TexMaterial = new Material(Shader.Find("Custom/GLTexture"));
            }
        }
    }
}
