/*
 * Base component for screen panels. It puts optional open and close clips on an Animation
 * component and runs them as coroutines that report completion through callbacks. It tracks
 * whether the panel is opening or closing, and wires a leading img_mask child to close the panel
 * on click. InitUI parents the panel and resets its rect. When the Adaptor option is set, it also
 * applies notch offsets and the shrink scale from UIAutoAdaptor to specially named children.
 * Finally it stores the id used to ask UIManager to close the panel. Subclasses hook in through
 * the virtual open, close, animation and destroy methods.
 */
using System;
using System.Collections;
using UnityEngine;

namespace IxneLix.UI
{
    /// <summary>
    /// Represents the UI that is shown on the screen.
    /// </summary>
    public class UIBase : MonoBehaviour
    {
        public UILayer Layer = UILayer.Normal;

        /// <summary>
        /// When false, OpenUI skips the open animation, just as the DisableOpenAnimation option
        /// does.
        /// </summary>
        [HideInInspector]
        public bool IsAnimation = true;

        [EnumFlags]
        public UIOptions Options;

        /// <summary>
        /// UI的图片计数器，用于资源打包，一但不显式，则不打包图片资源
        /// </summary>
        public UIImageCounter ImageCounter;

        /// <summary>
        /// UI的动态缩放因子
        /// </summary>
        public float PadScale = 0.85f;

        [Header("永久保存资源，不会被UI的缓存机制销毁")]
        public bool dontDestroy;

        public AnimationClip OpenAnimationClip;
        public AnimationClip CloseAnimationClip;

        protected const string OpenAnimationName = "open";
        protected const string CloseAnimationName = "close";

        protected Animation _animation;
        protected Coroutine _openCoroutine;
        protected Coroutine _closeCoroutine;

        [Header("播放打开关闭音效")]
        public bool IsPlayOpenCloseSound;

        /// <summary>
        /// This fires only through OnOpenAnimCompleted, which OpenUI reaches only when it plays an
        /// open animation, and it is cleared after one run.
        /// </summary>
        protected Action _onOpenAnimationCB;
        protected int _uiId = 0;

        /// <summary>
        /// 当前UI有没有正在执行关闭
        /// </summary>
        public bool IsClosing { get; set; }
        /// <summary>
        /// 当前UI有没有正在执行打开
        /// 这个写法主要针对：UI打开后立即关闭，需要区分当前是执行关闭还是打开动画
        /// </summary>
        public bool IsOpening
        {
            get { return _openCoroutine != null; }
        }

        private UISkinBase[] _skinComponents;


        protected virtual void Awake()
        {
            _animation = GetComponent<Animation>();
            // An Animation component is added only when a clip is assigned. Without clips or an
            // existing component, _animation stays null and the animation methods play nothing.
            if (OpenAnimationClip != null || CloseAnimationClip != null)
            {
                if (_animation == null)
                {
                    _animation = gameObject.AddComponent<Animation>();
                }
            }
            if (OpenAnimationClip != null)
            {
                _animation.AddClip(OpenAnimationClip, OpenAnimationName);
            }
            if (CloseAnimationClip != null)
            {
                _animation.AddClip(CloseAnimationClip, CloseAnimationName);
            }

            // The mask is wired in Awake, so it must already be the first child when the panel is
            // created.
            CheckMaskClick();
        }

        /// <summary>
        /// True while any clip on the component plays, not only the open or close clip.
        /// </summary>
        public bool IsPlayAnimation()
        {
            if (_animation != null)
            {
                return _animation.isPlaying;
            }
            return false;
        }

        public void AutoAdapt()
        {
            //如果不可以适配则返回
            if (!HasOption(UIOptions.Adaptor))
                return;
            SetAutoAdapt(UIAutoAdaptor.GetInstance(), transform);
        }

        /// <summary>
        /// Only direct children are checked, by exact name, and children with other names are left
        /// untouched.
        /// </summary>
        private void SetAutoAdapt(UIAutoAdaptor adaptor, Transform transform)
        {
            var isSkip = adaptor.IsSkip();
            var left = adaptor.GetLeft();
            var right = adaptor.GetRight();
            var bottom = adaptor.GetBottom();

            //对子节点做设置
            for (var i = 0; i < transform.childCount; ++i)
            {
                // Children without a RectTransform are skipped.
                var trans = transform.GetChild(i) as RectTransform;

                if (trans == null)
                {
                    continue;
                }

                //判断节点是否需要设置适配参数
                switch (trans.name)
                {
                    // In each edge case the offsets depend on IsSkip while the scale depends on
                    // IsAdaptScale, so either can apply without the other.
                    case "LeftPanel": //左节点
                        if (!isSkip)
                        {
                            SetAdaptorTransX(trans, left);
                        }

                        SetChildScale(adaptor, trans);
                        break;
                    case "RightPanel": //右节点
                        if (!isSkip)
                        {
                            SetAdaptorTransX(trans, right, true);
                        }

                        SetChildScale(adaptor, trans);
                        break;
                    case "BottomPanel": //下节的
                        if (!isSkip)
                        {
                            SetAdaptorTransY(trans, bottom);
                        }

                        SetChildScale(adaptor, trans);
                        break;
                    case "LeftBottom": //左下角
                        if (!isSkip)
                        {
                            SetAdaptorTransX(trans, left);
                            SetAdaptorTransY(trans, bottom);
                        }

                        SetChildScale(adaptor, trans);
                        break;
                    case "RightBottom": //右下角
                        if (!isSkip)
                        {
                            SetAdaptorTransX(trans, right, true);
                            SetAdaptorTransY(trans, bottom);
                        }

                        SetChildScale(adaptor, trans);
                        break;
                    // A ScalePanel directly under the root is scaled here. One under an edge panel
                    // is scaled through SetChildScale.
                    case "ScalePanel": //最底节点的固有属性，优先级比ui自身configure的配置要高
                        SetAdaptorScale(adaptor, trans);
                        break;
                }

            }
        }

        /// <summary>
        /// 设置节点向下查找
        /// </summary>
        /// <param name="adaptor"></param>
        /// <param name="transform"></param>
        private void SetChildScale(UIAutoAdaptor adaptor, Transform transform)
        {
            if (adaptor.IsAdaptScale())
            {
                // Only the first child named ScalePanel is scaled, then the loop stops.
                for (var i = 0; i < transform.childCount; ++i)
                {
                    var trans = transform.GetChild(i);

                    if (trans == null)
                    {
                        continue;
                    }

                    if (trans.name == "ScalePanel")
                    {
                        SetAdaptorScale(adaptor, trans);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Scaling happens only when the screen is narrower than 16:9. The size applied is
        /// PadScale, 0.85 by default, giving localScale (0.85, 0.85, 1).
        /// </summary>
        private void SetAdaptorScale(UIAutoAdaptor adaptor, Transform transform)
        {
            //必须是等比缩放
            if (adaptor.IsAdaptScale())
            {
                var scale = adaptor.GetAdaptScale();
                //只使用padScale
                scale = PadScale;
                transform.localScale = new Vector3(scale, scale, 1f);
            }

        }

        private void SetAdaptorTransX(RectTransform trans, int x, bool isRight = false)
        {
            x = isRight ? -x : x;
            // Offsets are added to the current anchored position rather than assigned, so each
            // call shifts the panel again. For example, right 60 on x 0 gives -60, moving the
            // panel leftward.
            var xPos = x + trans.anchoredPosition.x;
            trans.anchoredPosition = new Vector2(xPos, trans.anchoredPosition.y);
        }

        private void SetAdaptorTransY(RectTransform trans, int y)
        {
            // Bottom offsets add upward: bottom 40 on y 0 gives 40.
            var yPos = trans.anchoredPosition.y + y;
            trans.anchoredPosition = new Vector2(trans.anchoredPosition.x, yPos);
        }
        public void InitUI(Transform parent, int id)
        {
            // The rect is reset after reparenting, so size delta, position and scale start from
            // zero, zero and one under the new parent before adaptation shifts anything.
            transform.SetParent(parent);
            ResetTransform();
            AutoAdapt();
            SetUIId(id);
        }

        private void SetAdaptScale(RectTransform trans)
        {

        }


        public void ResetTransform()
        {
            var trans = transform as RectTransform;
            // The cast yields null for a plain Transform, so panels must carry a RectTransform.
            trans.sizeDelta = Vector2.zero;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
        }

        public void SetUIId(int id)
        {
            _uiId = id;
        }

        private IEnumerator _PlayAnimation(string name, Action cb)
        {
            // The wait for the clip length happens only when a callback is given. Without an
            // Animation component the callback runs at once, before any yield.
            if (_animation != null)
            {
                OnBeginPlayAnimation(name);
                _animation.Play(name);
                if (cb != null)
                {
                    yield return new WaitForSeconds(_animation.GetClip(name).length);
                }
            }
            if (cb != null)
            {
                cb.Invoke();
            }
        }

        private IEnumerator _PlayCloseAnimation(string name, Action cb)
        {
            if (_animation != null)
            {
                OnBeginPlayAnimation(name);
                _animation.Play(name);
                if (cb != null)
                {
                    yield return new WaitForSeconds(_animation.GetClip(name).length);
                }
            }
            // Cleared before the callback, so the callback already sees no close coroutine
            // running.
            _closeCoroutine = null;
            if (cb != null)
            {
                cb.Invoke();
            }
        }

        public void PlayAnimation(string name, Action cb)
        {
            StartCoroutine(_PlayAnimation(name, cb));
        }

        /// <summary>
        /// 停止播放某个动画
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public void StopAnimation(string name)
        {
            if (_animation != null)
            {
                _animation.Stop(name);
            }
        }

        public void SampleAnimation(string name)
        {
            if (_animation != null)
            {
                _animation.Play(name);
                _animation.Sample();
                _animation.Stop();
            }
        }

        public void PlayCloseAnimation(Action cb)
        {
            // Any running open or close is stopped first. Closing right after opening therefore
            // cancels the open animation and its completion callback.
            StopUICoroutine();
            StartCloseAnimation();
            if (CloseAnimationClip != null)
            {
                _closeCoroutine = StartCoroutine(_PlayCloseAnimation(CloseAnimationName, cb));
            }
            else if (cb != null)
            {
                cb.Invoke();
            }
        }

        /// <summary>
        /// 根据是否有打开动画来打开UI
        /// </summary>
        public virtual void OnOpen()
        {
            OpenUI();
        }

        /// <summary>
        /// 保持和OnOpenUI一样
        /// 为了方便代码阅读
        /// </summary>
        public virtual void OnReopen()
        {
            OpenUI();
        }

        public bool HasOption(UIOptions options)
        {
            // True if any bit of the argument is set, so passing several flags tests for at least
            // one of them.
            return (Options & options) != 0;
        }

        /// <summary>
        /// 打开UI
        /// </summary>
        private void OpenUI()
        {
            IsClosing = false;
            StopUICoroutine();

            // When no open animation plays, IsOpening stays false and the callback set by
            // SetOpenAnimationCB is not run here.
            if (OpenAnimationClip != null && !HasOption(UIOptions.DisableOpenAnimation) && IsAnimation)
            {
                _openCoroutine = StartCoroutine(_PlayAnimation(OpenAnimationName, OnOpenAnimCompleted));
            }

            if (IsPlayOpenCloseSound)
            {
                WwiseInterface.PostEvent(AK.EVENTS.SE_PANEL_IN);
            }
        }

        private void StopUICoroutine()
        {
            if (_openCoroutine != null)
            {
                StopCoroutine(_openCoroutine);
                _openCoroutine = null;
            }
            if (_closeCoroutine != null)
            {
                StopCoroutine(_closeCoroutine);
                _closeCoroutine = null;
            }
        }

        public void SetOpenAnimationCB(Action action)
        {
            _onOpenAnimationCB = action;
        }

        public virtual void OnOpenAnimCompleted()
        {
            _openCoroutine = null;
            if (_onOpenAnimationCB != null)
            {
                _onOpenAnimationCB();
                _onOpenAnimationCB = null;
            }
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public virtual void OnClose()
        {
            // Only the open coroutine is stopped, and a running close coroutine is left to finish.
            if (_openCoroutine != null)
            {
                StopCoroutine(_openCoroutine);
                _openCoroutine = null;
            }
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }

            if (IsPlayOpenCloseSound)
            {
                WwiseInterface.PostEvent(AK.EVENTS.SE_PANEL_OUT);
            }
            
            // IsClosing is cleared here and in OpenUI, and this class never sets it to true.
            IsClosing = false;
        }

        /// <summary>
        /// 销毁时将协程清干净
        /// </summary>
        public void DestroyClean()
        {
            StopUICoroutine();
            // StopAllCoroutines also ends coroutines started by PlayAnimation, which the fields do
            // not track.
            StopAllCoroutines();
            _onOpenAnimationCB = null;
        }

        protected virtual void OnBeginPlayAnimation(string animName)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected void CloseWindow()
        {
            // The close request uses the id stored by InitUI or SetUIId, which is 0 until one of
            // them runs.
            UIManager.Instance.CloseUI(GetUIId(), null);
        }

        protected void ForceCloseWindow()
        {
            UIManager.Instance.ForceCloseUI(GetUIId(), null);
        }

        protected int GetUIId()
        {
            return _uiId;
        }

        protected virtual void StartCloseAnimation()
        {
        }

        /// <summary>
        /// 检查UI上是否有遮罩，并且给遮罩添加点击关闭事件
        /// </summary>
        private void CheckMaskClick()
        {
            if (transform.childCount > 0)
            {
                var child = transform.GetChild(0);
                if (child != null && child.name == "img_mask")
                {
                    var image = child.GetComponent<UnityEngine.UI.Image>();
                    if (image != null)
                    {
                        EventTriggerListener.Get(image.gameObject).onClick = OnClickMask;
                    }
                }
            }
        }

        protected void OnClickMask(GameObject go)
        {
            // Mask clicks are ignored while the open coroutine runs or IsClosing is set.
            if (!IsOpening && !IsClosing)
            {
                OnClosePanel();
            }
        }

        protected virtual void OnClosePanel()
        {
            CloseWindow();
        }


        public void SetSkin(eSkinType skinType)
        {
            // Skin components, inactive ones included, are gathered on first use and cached, so
            // components added later are not updated.
            if (_skinComponents == null)
            {
                _skinComponents = GetComponentsInChildren<UISkinBase>(true);
            }
            for (var index = 0; index < _skinComponents.Length; index++)
            {
                var skinComponent = _skinComponents[index];
                skinComponent.SetSkin(skinType);
            }
        }
    }
}
