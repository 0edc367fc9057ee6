// Stand-in for Unity's Graphic and MaskableGraphic: the base of the drawn UI elements (Image, RawImage, Text). It keeps the
// colour, material and raycast flag; nothing is drawn, so mesh building and cross-fades have no effect.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;
        private Material m_Material;
        private static Material s_DefaultMaterial;
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // Unity's default UI material when none is set.
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                    s_DefaultMaterial.name = "Default UI Material";
                }
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected bool useLegacyMeshGeneration { get; set; }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        // Fades the rendered alpha only (not color); nothing is rendered here.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    // Stand-in for Unity's MaskableGraphic: a Graphic that masks can clip (clipping is not drawn here).
    public abstract class MaskableGraphic : Graphic
    {
    }

    // Stand-in for Unity's VertexHelper: the mesh a Graphic would build; no mesh is built here.
    public class VertexHelper
    {
        public void Clear()
        {
        }
    }
}
