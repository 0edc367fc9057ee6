/*
 * Drives one indexed point's look in a UI: a disabled image, an enabled image, an active effect
 * and a glow effect. They are switched so that the two images and the active effect are not shown
 * together. Pointer enter, exit and press are reported to the client event manager, and enter and
 * press are tagged with m_Idx. Init puts the point into the disabled state. ShowActiveFx and
 * ShowGlowFx hide the visuals they replace before showing their own.
 */
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneLix.UI
{

    class MagicPoint : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {
        public UnityEngine.UI.Image m_imgdisable;
        public UnityEngine.UI.Image m_imgenable;
        public Transform m_tranactive;
        public Transform m_tranglow;
        /// <summary>
        /// Index passed as the argument of the enter and press events.
        /// </summary>
        public int m_Idx;
        /// <summary>
        /// Cleared once the first active effect is spawned under m_tranactive, so later
        /// ShowActiveFx(true) calls reuse that child instead of spawning another.
        /// </summary>
        private bool m_FirstShow = true;

        public void Init()
        {
            this.ShowDisableImg(true);
            this.ShowEnableImg(false);
            this.ShowActiveFx(false);
        }

        public void ShowDisableImg(bool show)
        {
            // Showing the disabled image always hides the enabled one; hiding it leaves the
            // enabled image as it was.
            if (show)
            {
                this.ShowEnableImg(false);
            }
            if (m_imgdisable != null)
            {
                m_imgdisable.gameObject.SetActive(show);
            }
        }

        public void ShowEnableImg(bool show)
        {
            if (m_imgenable != null)
            {
                m_imgenable.gameObject.SetActive(show);
            }
        }

        public void ShowActiveFx(bool show)
        {
            // With no m_tranactive assigned the whole call does nothing, including hiding the
            // images.
            if (m_tranactive != null)
            {
                m_tranactive.gameObject.SetActive(show);
                if (show)
                {
                    this.ShowDisableImg(false);
                    this.ShowEnableImg(false);

                    if (m_FirstShow)
                    {
                        var fxInstance = MonoBehaviourSingle<ParticleManager>.GetInstance()
                     .GetParticleInstance("Scene_vfx_point_1", EParticleType.UI, LayerMask.NameToLayer("UI"));
                        // Parented first, then placed at m_tranactive's world position with
                        // identity rotation and unit scale.
                        fxInstance.SetParent(m_tranactive);
                        fxInstance.SetPostion(m_tranactive.position);
                        fxInstance.SetRotation(Quaternion.identity);
                        fxInstance.SetScale(Vector3.one);
                        m_FirstShow = false;
                    }

                }
            }
        }

        public void ShowGlowFx()
        {
            this.ShowActiveFx(false);
            this.ShowDisableImg(false);
            this.ShowEnableImg(true);
            if (m_tranglow != null)
            {
                m_tranglow.gameObject.SetActive(true);
                // Unlike the active effect, a new instance is fetched on every call and passed to
                // AddCache at once with 0.8 and true, and no field keeps a reference to it.
                var fxInstance = MonoBehaviourSingle<ParticleManager>.GetInstance()
                     .GetParticleInstance("Scene_vfx_point_2", EParticleType.UI, LayerMask.NameToLayer("UI"));

                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(fxInstance, 0.8f, true);

                fxInstance.SetParent(m_tranglow);
                fxInstance.SetPostion(m_tranglow.position);
                fxInstance.SetRotation(Quaternion.identity);
                fxInstance.SetScale(Vector3.one);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Enter and press push the same event id with m_Idx; the trailing flag is false for
            // hover and true for press.
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(500013, m_Idx, false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Exit carries no index.
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(500014);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
           MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(500013, m_Idx,true);
        }
    }

}
