// Stand-in for Unity's 2D colliders: a polygon collider tests points against its outline (in its object's space).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point)
        {
            // Other 2D colliders never contain a point here, unlike Unity, which tests each
            // collider's shape.
            return false;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 l = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            bool inside = false;
            Vector2[] p = points;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
            {
                if ((p[i].y > l.y) != (p[j].y > l.y) && l.x < (p[j].x - p[i].x) * (l.y - p[i].y) / (p[j].y - p[i].y) + p[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
