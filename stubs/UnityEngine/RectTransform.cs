// Stand-in for Unity's RectTransform: a transform with a rectangle placed by anchors, pivot, size and anchored
// position relative to the parent's rectangle. A root Canvas covers the screen (canvas units are screen pixels),
// so a UI object's world position is its screen position.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        Vector2 anchored;
        float anchoredZ;

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        bool IsRootCanvas
        {
            get { return parentT == null && go != null && go.GetComponent<Canvas>() != null; }
        }

        Rect ParentRect
        {
            get
            {
                RectTransform p = parentT as RectTransform;
                return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 a = new Vector2(Mathf.LerpUnclamped(anchorMin.x, anchorMax.x, pivot.x), Mathf.LerpUnclamped(anchorMin.y, anchorMax.y, pivot.y));
                return pr.min + Vector2.Scale(pr.size, a);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                if (IsRootCanvas)
                {
                    // Any parentless object with a Canvas is centred on the screen here, whatever
                    // its render mode; in Unity only a screen-space canvas is placed by the
                    // screen, and a World Space canvas keeps its own position.
                    return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                }
                Vector2 p = AnchorReference + anchored;
                return new Vector3(p.x, p.y, anchoredZ);
            }
            set
            {
                anchored = new Vector2(value.x, value.y) - AnchorReference;
                anchoredZ = value.z;
                hasChanged = true;
            }
        }

        public Vector2 anchoredPosition
        {
            get { return anchored; }
            set { anchored = value; hasChanged = true; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchored.x, anchored.y, anchoredZ); }
            set { anchored = new Vector2(value.x, value.y); anchoredZ = value.z; }
        }

        public Rect rect
        {
            get
            {
                Vector2 size;
                if (IsRootCanvas)
                {
                    // Such a root canvas always takes the screen size here, while a World Space
                    // canvas in Unity is sized by its own sizeDelta.
                    size = new Vector2(Screen.width, Screen.height);
                }
                else
                {
                    size = sizeDelta + Vector2.Scale(ParentRect.size, anchorMax - anchorMin);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchored - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchored += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchored + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchored += Vector2.Scale(d, pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 s = sizeDelta;
            s[i] = size - ParentRect.size[i] * (anchorMax[i] - anchorMin[i]);
            sizeDelta = s;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 v = anchorMin;
            v[i] = anchor;
            anchorMin = v;
            v = anchorMax;
            v[i] = anchor;
            anchorMax = v;
            v = sizeDelta;
            v[i] = size;
            sizeDelta = v;
            v = anchored;
            v[i] = end ? -inset - size * (1f - pivot[i]) : inset + size * pivot[i];
            anchored = v;
        }

        public void GetLocalCorners(Vector3[] corners)
        {
            // A null array or one with fewer than four elements throws here; Unity instead logs an
            // error and returns without filling it.
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0f);
            corners[1] = new Vector3(r.xMin, r.yMax, 0f);
            corners[2] = new Vector3(r.xMax, r.yMax, 0f);
            corners[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++)
            {
                corners[i] = TransformPoint(corners[i]);
            }
        }
    }
}
