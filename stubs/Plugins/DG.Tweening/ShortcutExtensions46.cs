// Stand-in for DOTween's ShortcutExtensions46: tweens of UI components (alpha of a CanvasGroup or Graphic,
// Image fill, Slider value, RectTransform anchored position and size).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut reads the component's start value only when the tween starts, after any delay,
    /// and then writes from + (end - from) * eased on each step; snapping rounds the value, and
    /// DOFillAmount clamps its end to 0..1.
    /// </summary>
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha, (e, loop) => target.alpha = from + (endValue - from) * e);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, (e, loop) =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * e;
                target.color = c;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0f;
            endValue = Mathf.Clamp01(endValue);
            return new Tweener(target, duration, () => from = target.fillAmount, (e, loop) => target.fillAmount = from + (endValue - from) * e);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.value, (e, loop) =>
            {
                float v = from + (endValue - from) * e;
                target.value = snapping ? Mathf.Round(v) : v;
            });
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Vector3Tween(target, duration, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, snapping);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Vector3Tween(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue, snapping);
        }
    }
}
