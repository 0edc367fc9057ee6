// Stand-in for Unity's Camera: a perspective or orthographic view whose rays (ScreenPointToRay) and point
// conversions follow its transform, field of view or orthographic size and the screen size. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Component c in PlayerLoop.SceneComponents(typeof(Camera), false))
                {
                    if (c.CompareTag("MainCamera"))
                    {
                        return (Camera)c;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Component c in PlayerLoop.SceneComponents(typeof(Camera), false))
                {
                    list.Add((Camera)c);
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Read-only and always the screen's ratio here; Unity lets code set the aspect, and by
        /// default uses the camera's pixel rectangle.
        /// </summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>
        /// Always the screen size here. Unity uses the target texture's size when targetTexture is
        /// set, and the viewport rectangle otherwise.
        /// </summary>
        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        // Normalised device coordinates (-1..1) of a screen point.
        static Vector2 Ndc(Vector3 screen)
        {
            return new Vector2(screen.x / Screen.width * 2f - 1f, screen.y / Screen.height * 2f - 1f);
        }

        float TanHalf
        {
            get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector2 n = Ndc(pos);
            Transform t = transform;
            if (orthographic)
            {
                Vector3 origin = t.position + t.right * (n.x * orthographicSize * aspect) + t.up * (n.y * orthographicSize) + t.forward * nearClipPlane;
                return new Ray(origin, t.forward);
            }
            Vector3 dir = t.rotation * new Vector3(n.x * TanHalf * aspect, n.y * TanHalf, 1f);
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            Vector2 n = Ndc(pos);
            Vector3 local = orthographic
                ? new Vector3(n.x * orthographicSize * aspect, n.y * orthographicSize, pos.z)
                : new Vector3(n.x * TanHalf * aspect * pos.z, n.y * TanHalf * pos.z, pos.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            float hx = orthographic ? orthographicSize * aspect : TanHalf * aspect * local.z;
            float hy = orthographic ? orthographicSize : TanHalf * local.z;
            return new Vector3((local.x / hx + 1f) * 0.5f * Screen.width, (local.y / hy + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 pos)
        {
            return new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z);
        }
    }
}
