// Stand-in for Unity's 3D physics queries: Ray, RaycastHit, the colliders (BoxCollider, SphereCollider, and
// MeshCollider as the unit box of its object, meshes being blank) and Physics.Raycast, which tests the ray
// against every enabled collider of the active objects in the scene and gives the nearest hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + m_Origin + ", Dir: " + m_Direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            // Always the hit collider's own transform in this stub, whereas Unity gives the
            // attached Rigidbody's transform when there is one.
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The world point where the ray first meets this collider, if it does.
        internal virtual bool Intersect(Ray ray, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            return false;
        }

        // Ray against an axis-aligned box in this object's local space (the transform's scale and rotation apply).
        internal bool IntersectLocalBox(Ray ray, Vector3 center, Vector3 size, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f;
            Vector3 max = center + size * 0.5f;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int axisHit = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axisHit = i;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            // A ray that starts inside the box takes its exit point here, as the sphere test does
            // too; Unity's raycasts do not detect a collider whose inside holds the ray's origin.
            float t = tMin >= 0f ? tMin : tMax;
            if (t < 0f)
            {
                return false;
            }
            Vector3 n = Vector3.zero;
            n[axisHit] = d[axisHit] > 0f ? -1f : 1f;
            normal = transform.TransformDirection(n).normalized;
            point = transform.TransformPoint(o + d * t);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Intersect(Ray ray, out Vector3 point, out Vector3 normal)
        {
            return IntersectLocalBox(ray, center, size, out point, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool Intersect(Ray ray, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center);
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0f)
            {
                return false;
            }
            float q = (float)Math.Sqrt(disc);
            float t = -b - q >= 0f ? -b - q : -b + q;
            if (t < 0f)
            {
                return false;
            }
            point = ray.GetPoint(t);
            normal = (point - c).normalized;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        internal override bool Intersect(Ray ray, out Vector3 point, out Vector3 normal)
        {
            // Tested as the object's unit box whatever mesh is set, unlike Unity, which tests the
            // mesh's own triangles.
            return IntersectLocalBox(ray, Vector3.zero, Vector3.one, out point, out normal);
        }
    }

    // Stand-in for Unity's Rigidbody: no simulation runs; rotating it rotates its object.
    public class Rigidbody : Component
    {
        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MoveRotation(Quaternion rot)
        {
            // Turns the transform at once; Unity applies MoveRotation during the next physics
            // step.
            transform.rotation = rot;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        }

        // All hits along the ray, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Component c in PlayerLoop.SceneComponents(typeof(Collider), false))
            {
                Collider col = (Collider)c;
                if (!col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 point;
                Vector3 normal;
                if (!col.Intersect(ray, out point, out normal))
                {
                    continue;
                }
                float distance = Vector3.Distance(ray.origin, point);
                if (distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = col, point = point, normal = normal, distance = distance });
                }
            }
            // Sorted nearest first here, while Unity leaves the order of RaycastAll's results
            // undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    // Stand-in for Unity's LayerMask: layer names to numbers (Unity's built-in layers, others numbered from 8 on
    // first use) and masks.
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value { get; set; }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { value = intVal };
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int i = names.IndexOf(layerName);
            // An unknown name becomes a new layer in this stub, unlike Unity, which returns -1 for
            // a layer that is not defined.
            if (i < 0 && names.Count < 32)
            {
                names.Add(layerName);
                i = names.Count - 1;
            }
            return i;
        }
    }
}
