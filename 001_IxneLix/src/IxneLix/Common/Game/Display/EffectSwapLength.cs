/*
 * Sets lengthScale on the listed particle renderers that use Stretch mode; others are left alone,
 * and a null list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class EffectSwapLength : MonoBehaviour
    {
        public List<ParticleSystemRenderer> ShineRenderers;

        public void SetLengthScale(float lengthScale)
        {
            if (ShineRenderers != null)
            {
                for (int i = 0; i < ShineRenderers.Count; i++)
                {
                    if (ShineRenderers[i].renderMode == ParticleSystemRenderMode.Stretch)
                    {
                        ShineRenderers[i].lengthScale = lengthScale;
                    }
                }
            }
        }
    }
}
