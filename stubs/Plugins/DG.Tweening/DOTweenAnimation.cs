// Stand-in for DOTween Pro's DOTweenAnimation: a component, set up in a view, that builds one tween of its own
// object (move, rotate, scale or fade) from its fields. It builds and plays it at Start when autoPlay is set, and
// again each time CreateTween is called.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative;
        public bool autoPlay = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Transform endValueTransform;
        public bool useTargetAsV3;
        public bool hasOnComplete;
        public UnityEvent onComplete;

        public Tween tween;

        private void Start()
        {
            CreateTween();
            if (tween != null && !autoPlay)
            {
                tween.isPlaying = false;
            }
        }

        public void CreateTween()
        {
            tween = null;
            Transform trans = transform;
            // Relative ends are added to the current value here, when CreateTween runs. DOTween's
            // SetRelative adds them to the start value read once the delay is over, so a change
            // during the delay moves the end there but not here.
            Vector3 end = useTargetAsV3 && endValueTransform != null ? endValueTransform.position : endValueV3;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    if (useTargetAsV3 && endValueTransform != null)
                    {
                        tween = trans.DOMove(end, duration);
                    }
                    else if (trans is RectTransform)
                    {
                        RectTransform rect = (RectTransform)trans;
                        tween = rect.DOAnchorPos3D(isRelative ? rect.anchoredPosition3D + end : end, duration);
                    }
                    else
                    {
                        tween = trans.DOMove(isRelative ? trans.position + end : end, duration);
                    }
                    break;
                case DOTweenAnimationType.LocalMove:
                    tween = trans.DOLocalMove(isRelative ? trans.localPosition + end : end, duration);
                    break;
                case DOTweenAnimationType.Rotate:
                    tween = trans.DORotate(isRelative ? trans.eulerAngles + end : end, duration);
                    break;
                case DOTweenAnimationType.LocalRotate:
                    Vector3 local = isRelative ? trans.localEulerAngles + end : end;
                    Vector3 from = Vector3.zero;
                    tween = new Tweener(trans, duration, () => from = trans.localEulerAngles, (e, loop) => trans.localEulerAngles = from + (local - from) * e);
                    break;
                case DOTweenAnimationType.Scale:
                    tween = ShortcutExtensions.Vector3Tween(trans, duration, () => trans.localScale, v => trans.localScale = v, isRelative ? trans.localScale + end : end, false);
                    break;
                // This fades only a CanvasGroup or a Graphic, and checks the CanvasGroup first;
                // with neither, no tween is made. DOTween Pro also fades renderers such as a
                // SpriteRenderer.
                case DOTweenAnimationType.Fade:
                    CanvasGroup group = GetComponent<CanvasGroup>();
                    Graphic graphic = GetComponent<Graphic>();
                    if (group != null)
                    {
                        tween = group.DOFade(endValueFloat, duration);
                    }
                    else if (graphic != null)
                    {
                        tween = graphic.DOFade(endValueFloat, duration);
                    }
                    break;
            }
            if (tween == null)
            {
                return;
            }
            tween.SetDelay(delay).SetLoops(loops, loopType);
            if (easeType == Ease.INTERNAL_Custom)
            {
                tween.SetEase(easeCurve);
            }
            else
            {
                tween.SetEase(easeType);
            }
            if (hasOnComplete && onComplete != null)
            {
                tween.onComplete = onComplete.Invoke;
            }
        }

        public void DOKill()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
        }
    }
}
