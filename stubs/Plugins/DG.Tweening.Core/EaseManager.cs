// Stand-in for DOTween's ease evaluation: the standard (Penner) ease curves, and an AnimationCurve ease.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        private const float HalfPi = (float)(Math.PI / 2);
        /// <summary>
        /// The overshoot is fixed at this value here, whereas DOTween takes it from the tween's
        /// overshoot setting, which defaults to 1.70158. The Elastic cases below likewise use a
        /// fixed amplitude and period instead of the tween's settings.
        /// </summary>
        private const float Back = 1.70158f;

        // t in 0..1 -> eased 0..1 (Back and Elastic go beyond).
        public static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            switch (ease)
            {
                case Ease.INTERNAL_Custom:
                    return curve != null ? curve.Evaluate(t) : t;
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                case Ease.Unset:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return Out(t, 3);
                case Ease.InOutCubic:
                    return InOut(t, 3);
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    return Out(t, 4);
                case Ease.InOutQuart:
                    return InOut(t, 4);
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutQuint:
                    return Out(t, 5);
                case Ease.InOutQuint:
                    return InOut(t, 5);
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? 0.5f * (1f - (float)Math.Sqrt(1 - 4 * t * t))
                        : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1f);
                case Ease.InBack:
                    return t * t * ((Back + 1) * t - Back);
                case Ease.OutBack:
                    return 1f - Evaluate(Ease.InBack, null, 1f - t);
                case Ease.InOutBack:
                    return t < 0.5f ? 0.5f * Evaluate(Ease.InBack, null, 2 * t) : 0.5f + 0.5f * Evaluate(Ease.OutBack, null, 2 * t - 1);
                case Ease.InElastic:
                    return 1f - Evaluate(Ease.OutElastic, null, 1f - t);
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * Evaluate(Ease.InElastic, null, 2 * t) : 0.5f + 0.5f * Evaluate(Ease.OutElastic, null, 2 * t - 1);
                case Ease.InBounce:
                    return 1f - Evaluate(Ease.OutBounce, null, 1f - t);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * Evaluate(Ease.InBounce, null, 2 * t) : 0.5f + 0.5f * Evaluate(Ease.OutBounce, null, 2 * t - 1);
                // Any ease not handled above comes out linear in this stub, whereas DOTween's
                // evaluator falls back to OutQuad.
                default:
                    return t;
            }
        }

        private static float Out(float t, int power)
        {
            return 1f - (float)Math.Pow(1 - t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f ? (float)Math.Pow(2 * t, power) / 2f : 1f - (float)Math.Pow(2 - 2 * t, power) / 2f;
        }
    }
}
