// Stand-in for Unity's CanvasScaler: the reference resolution and width/height match the UI code reads
// to adapt to the screen (the canvas itself is not rescaled here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        private float m_MatchWidthOrHeight;
        private float m_ScaleFactor = 1f;

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }
    }
}
