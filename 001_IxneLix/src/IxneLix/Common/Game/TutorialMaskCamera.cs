/*
 * Sits on every camera but the tutorial one (TutorialCamera adds it) and holds the half-resolution
 * render texture that camera's tutorial mask is drawn into; TutorialCamera blends these textures.
 * The texture lives while the component is enabled.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class TutorialMaskCamera : MonoBehaviour
    {
        public RenderTexture RTT { get; private set; }

        void OnEnable()
        {
            Camera cam = GetComponent<Camera>();
            if (cam != null)
            {
                RTT = new RenderTexture(cam.pixelWidth / 2, cam.pixelHeight / 2, 16, RenderTextureFormat.ARGBHalf);
            }
        }

        void OnDisable()
        {
            if (RTT != null)
            {
                RTT.Release();
                Destroy(RTT);
                RTT = null;
            }
        }
    }
}
