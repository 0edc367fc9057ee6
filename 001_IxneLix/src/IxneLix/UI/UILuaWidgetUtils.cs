/*
 * Static helpers that let Lua scripts drive Unity UI objects through a plain Component handle.
 * Each method reaches the GameObject, the RectTransform or a component beside it (Image, Slider,
 * DOTweenAnimation, Animation, SkeletonGraphic, Button, Toggle) and changes or reads it. Most
 * methods that look up an optional component return quietly when it is absent. Tween and animation
 * helpers take an Action that runs on completion, and PlayAnimation also asks UIManager whether
 * the owning UI is still open first. A few methods read the current touch or mouse position
 * straight from Input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using IxneLix.UI;
using IxneLix.Common.Game.Display;
using System;
using Action = System.Action;
using DG.Tweening;
using Spine.Unity;
using IxneLix;
using IxneLix.Common.Game;

namespace IxneLix.UI{
    public partial class UILuaWidgetUtils
    {
        static Vector2 half = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Takes an int because Lua passes the flag as a number, and any nonzero value activates.
        /// SetActive is called only when the state actually changes, so repeating the same value
        /// does nothing.
        /// </summary>
        public static void SetActive(Component com, int active)
        {
            bool val = active != 0;
            if (com.gameObject.activeSelf != val)
            {
                com.gameObject.SetActive(val);
            }
        }

        public static bool GetActive(Component com)
        {
            return com.gameObject.activeSelf;
        }

        /// <summary>
        /// Moves com to the end of its parent's child list, which draws it above its siblings in UI
        /// order.
        /// </summary>
        public static void SetAsLastSibling(Component com)
        {
            com.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Scales x, y and z uniformly; GetScale reads back only x.
        /// </summary>
        public static void SetScale(Component com, float scale)
        {
            com.rectTransform().localScale = Vector3.one * scale;
        }

        /// <summary>
        /// Passing false for worldPositionStays keeps the local position, rotation and scale, so
        /// the object takes its placement from the new parent.
        /// </summary>
        public static void SetParent(Component com, Transform parent)
        {
            com.transform.SetParent(parent, false);
        }

        public static void SetParent(Component com, Component parent)
        {
            com.transform.SetParent(parent.transform, false);
        }

        public static void SetInScale(Component com, float scaleX, float scaleY)
        {
            // Sets x and y independently and keeps z at 1.
            com.rectTransform().localScale = new Vector3(scaleX, scaleY, 1);
        }

        /// <summary>
        /// Shifts the sorting order of every Renderer under com, including com itself, from one
        /// depth base to another while keeping each renderer's offset. Example: with canvasDepth
        /// 100 and rootDepth 300, a renderer at order 105 becomes 305. A renderer at 50 is below
        /// the base and is left as it is.
        /// </summary>
        public static void SetRenderOrder(int canvasDepth, Component com, int rootDepth)
        {
            Renderer[] renders = com.GetComponentsInChildren<Renderer>();
            foreach (var item in renders)
            {
                if (item.sortingOrder >= canvasDepth)
                {
                    int interDepth = item.sortingOrder - canvasDepth;
                    item.sortingOrder = rootDepth + interDepth;
                }
            }
        }

        public static void SetWidth(Component com, float fWidth)
        {
            // Changes the width while leaving the anchors as they are; SetHeight does the same
            // vertically.
            com.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fWidth);
        }

        public static void SetHeight(Component com, float fHeight)
        {
            com.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fHeight);
        }

        public static float GetScale(Component com)
        {
            return com.rectTransform().localScale.x;
        }

        public static float GetWidth(Component com)
        {
            // Reads the computed rect, not sizeDelta, so stretched elements report their real
            // width.
            return com.rectTransform().rect.width;
        }

        public static float GetHeight(Component com)
        {
            return com.rectTransform().rect.height;
        }

        /// <summary>
        /// Applies the alpha to each of Image, Text and CanvasGroup found on the same GameObject.
        /// Any subset may be present, and with none the call does nothing. Color is a struct, so
        /// each color is copied, changed and written back.
        /// </summary>
        public static void SetAlpha(Component com, float alpha)
        {
            {
                var image = com.GetComponent<Image>();

                if (null != image)
                {
                    Color va = image.color;
                    va.a = alpha;
                    image.color = va;
                }
            }

            {
                var text = com.GetComponent<Text>();

                if (null != text)
                {
                    Color talpha = text.color;
                    talpha.a = alpha;
                    text.color = talpha;
                }
            }

            {
                var group = com.GetComponent<CanvasGroup>();

                if (null != group)
                {
                    // A CanvasGroup alpha multiplies into all children, unlike the Image and Text
                    // alpha above.
                    group.alpha = alpha;
                }
            }

        }

        /// <summary>
        /// Rotates only around z, with the angle in whole degrees because of the int parameter.
        /// </summary>
        public static void SetRotation(Component com, int angle)
        {
            com.rectTransform().localRotation = Quaternion.Euler(0, 0, angle);
        }

        public static float GetRotation(Component com)
        {
            // eulerAngles reports 0 to 360, so a rotation set to -90 reads back as 270.
            return com.rectTransform().localRotation.eulerAngles.z;
        }

        public static void SetPosition(Component com, float x, float y)
        {
            // Sets the position relative to the anchors and resets z to 0.
            com.rectTransform().anchoredPosition3D = new Vector3(x, y);
        }

        /// <summary>
        /// Walks up the RectTransform parents, adding the offset GetParentOffset reports at each
        /// level until that call returns false. The value left in tempOffset after the loop is also
        /// added when it is nonzero.
        /// </summary>
        public static Vector3 GetWorldPosition(Component com)
        {
            Vector3 pos = Vector3.zero;
            Vector3 tempOffset = Vector3.zero;

            RectTransform rt = com.transform as RectTransform;
            while (GetParentOffset(rt, ref tempOffset))
            {
                pos += tempOffset;
                rt = rt.transform.parent as RectTransform;
            }

            if (tempOffset != Vector3.zero)
            {
                pos += tempOffset;
            }

            return pos;
        }

        public static Vector3 GetPositionIn(Transform transformBase, Transform transformTo)
        {
            // Converts transformTo's world position into transformBase's local space, so the
            // result can be used as a local position under transformBase.
            return transformBase.InverseTransformPoint(transformTo.position);
        }

        /// <summary>
        /// Projects com to the screen through uiCamera, which defaults to UIManager's UI camera,
        /// then maps that screen point into UIRoot's local space. The second conversion always uses
        /// UIManager's camera, whichever camera was passed in. The Vector2 result widens to a
        /// Vector3 with z set to 0.
        /// </summary>
        public static Vector3 GetPosition(Component com, Camera uiCamera = null)
        {
            if (uiCamera == null)
            {
                uiCamera = IxneLix.UI.UIManager.Instance.UICamara;
            }

            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(uiCamera, com.transform.position);
            Vector2 uiTransform;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(IxneLix.UI.UIManager.Instance.UIRoot as RectTransform,
                screenPos, IxneLix.UI.UIManager.Instance.UICamara, out uiTransform);

            return uiTransform;
        }

        /// <summary>
        /// Only Graphic components take part in UI raycasts, so this switches click detection for
        /// com. Without a Graphic nothing changes.
        /// </summary>
        public static void SetRayCastTarget(Component com, bool bRayTarget)
        {
            Graphic gp = com.GetComponent<Graphic>();
            if (null != gp)
            {
                gp.raycastTarget = bRayTarget;
            }
        }

        public static void SetChessBoardIgnoreInput(Component com, bool ignore)
        {
            // Sets the flag only when com carries an IgnoreChessBoardInput component.
            var ignoreChessBoardInput = com.GetComponent<IgnoreChessBoardInput>();
            if (null != ignoreChessBoardInput)
            {
                ignoreChessBoardInput.ignore = ignore;
            }
        }

        // 这个设计很丑陋
        // 因为lua引擎将一些坐标相关信息根本无法获取, 如点击位置, 导致很多动画效果都无法播放
        // 作为该问题的临时解决方法
        public static Vector3 GetTouchPosition(Component com, float value)
        {
            // Uses the first touch when a finger is down, and otherwise the mouse position, both
            // in screen pixels with the origin at the bottom left.
            Vector3 pos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
            // Recenters the point on the screen middle. Screen.width / 2 is integer division, so
            // an odd width loses half a pixel.
            pos.x -= Screen.width / 2;
            pos.y -= Screen.height / 2;
            // Pulls the point down by value when the point plus value would pass the top edge.
            // Example: on a 1080x1920 screen, a touch at (540, 1900) with value 100 becomes (0,
            // 940). Since 940 + 100 > 960, y becomes 840.
            if (pos.y + value > Screen.height / 2)
                pos.y -= value;
            return pos;
        }

        /// <summary>
        /// Tweens the Slider's value over duration seconds with DOTween and then calls cb. Without
        /// a Slider it returns at once and cb never runs.
        /// </summary>
        public static void DoSliderTween(Component com, float value, float duration, Action cb)
        {
            var slider = com.GetComponent<Slider>();
            if (slider == null)
                return;
            var tween = slider.DOValue(value, duration);
            tween.onComplete = () =>
            {
                if (cb != null)
                    cb();
            };
        }

        public static void SetSliderValue(Component com, float value)
        {
            var slider = com.GetComponent<Slider>();
            if (slider == null)
                return;
            // The Slider clamps the value to its own min and max, and it fires onValueChanged when
            // the value changes.
            slider.value = value;
        }

        public static void ClearTween(Component com)
        {
            // Runs DOKill on every DOTweenAnimation component on com. DOKill without arguments
            // does not fire completion callbacks.
            var twens = com.GetComponents<DOTweenAnimation>();
            foreach (var tween in twens)
            {
                tween.DOKill();
            }
        }

        /// <summary>
        /// Reuses only the first Fade DOTweenAnimation on com. It sets the end alpha, optionally
        /// the delay, and the callback, then rebuilds the tween and plays it. If com has no Fade
        /// tween, nothing plays and cb never runs.
        /// </summary>
        public static void DoTweenAlpa(Component com, float endAlpha, Action cb, float delay = -1)
        {
            var tweens = com.GetComponents<DOTweenAnimation>();
            for (int i = 0; i < tweens.Length; ++i)
            {
                if (tweens[i].animationType == DG.Tweening.Core.DOTweenAnimationType.Fade)
                {
                    var tween = tweens[i];
                    // A loops value of -1 means the tween repeats forever, so it is killed before
                    // being rebuilt.
                    if (tween.loops == -1)
                    {
                        tween.DOKill();
                    }
                    tween.endValueFloat = endAlpha;
                    // Clears the completion flag first so a callback from an earlier call is not
                    // hooked again. When cb is given, a fresh UnityEvent replaces any listeners
                    // set in the Inspector.
                    tween.hasOnComplete = false;
                    // A negative delay, including the default -1, keeps the delay already set on
                    // the component.
                    if (delay >= 0)
                    {
                        tween.delay = delay;
                    }
                    if (cb != null)
                    {
                        tween.hasOnComplete = true;
                        tween.onComplete = new UnityEngine.Events.UnityEvent();
                        tween.onComplete.AddListener(() => { cb(); });
                    }
                    // Edited fields take effect only when the tween is rebuilt, so CreateTween
                    // must follow every change and come before Play.
                    tween.CreateTween();
                    tween.tween.Play();
                    return;
                }

            }
        }

        /// <summary>
        /// Follows the same flow as DoTweenAlpa for vector tweens. Type 1 picks the first Move
        /// animation, type 2 picks the first Scale animation, and endVal becomes its end value. Any
        /// other type matches nothing, so nothing plays and cb never runs.
        /// </summary>
        public static void DoTweenPlus(Component com, Vector3 endVal, Action cb, int type, float delay = -1)
        {
            var tweens = com.GetComponents<DOTweenAnimation>();
            for (int i = 0; i < tweens.Length; ++i)
            {
                if ((type == 1 && tweens[i].animationType == DG.Tweening.Core.DOTweenAnimationType.Move) || (type == 2 &&tweens[i].animationType == DG.Tweening.Core.DOTweenAnimationType.Scale))
                {
                    var tween = tweens[i];
                    if (tween.loops == -1)
                    {
                        tween.DOKill();
                    }
                    tween.endValueV3 = endVal;
                    tween.hasOnComplete = false;
                    if (delay >= 0)
                    {
                        tween.delay = delay;
                    }
                    if (cb != null)
                    {
                        tween.hasOnComplete = true;
                        tween.onComplete = new UnityEngine.Events.UnityEvent();
                        tween.onComplete.AddListener(() => { cb(); });
                    }
                    tween.CreateTween();
                    tween.tween.Play();
                    return;
                }
            }
        }

        /// <summary>
        /// Unlike the helpers above, this retargets and replays every DOTweenAnimation on com with
        /// the same end vector, whatever its type. The callback goes on the tween at index 0 only,
        /// so it fires once, when that tween ends, even if others run longer.
        /// </summary>
        public static void DoTween(Component com, Vector3 endPos, Action cb, float delay = -1)
        {
            var tweens = com.GetComponents<DOTweenAnimation>();
            for (int i = 0; i < tweens.Length; ++i)
            {
                var tween = tweens[i];
                tween.endValueV3 = endPos;
                tween.hasOnComplete = false;
                if (delay >= 0)
                {
                    tween.delay = delay;
                }
                if (cb != null && i == 0)
                {
                    tween.hasOnComplete = true;
                    tween.onComplete = new UnityEngine.Events.UnityEvent();
                    tween.onComplete.AddListener(() => { cb(); });
                }
                tween.CreateTween();
                tween.tween.Play();
            }
        }
        /// <summary>
        /// Drives an LPAnimationSeq toward a four-component end value. A delay of -1 and a null cb
        /// leave the component's existing Delay and CB as they were.
        /// </summary>
        public static void DoLpAnimation(Component com, Vector4 endPos, Action cb, float delay = -1)
        {
            var tween = com.GetComponent<LPAnimationSeq>();

            if (delay != -1)
            {
                tween.Delay = delay;
            }
            if (cb != null)
            {
                tween.CB = cb;
            }

            tween.CreateTween(endPos).Play();
        }
        // 带Transform免得自己去算了
        public static void DoTweenWithTransform(Component user, Component target, Action cb)
        {
            var tweens = user.GetComponents<DOTweenAnimation>();
            for (int i = 0; i < tweens.Length; ++i)
            {
                var tween = tweens[i];
                tween.endValueTransform = target.transform;
                tween.hasOnComplete = false;
                if (cb != null && i == 0)
                {
                    tween.hasOnComplete = true;
                    tween.onComplete = new UnityEngine.Events.UnityEvent();
                    tween.onComplete.AddListener(() => { cb(); });
                }
                tween.CreateTween();
                tween.tween.Play();
            }
        }

        //animation
        public static bool IsPlayAnimation(Component com, string animName)
        {
            Animation anim = com.GetComponent<Animation>();
            if (anim == null)
            {
                return false;
            }
            return anim.IsPlaying(animName);
        }

        //播放动画
        public static void PlayAnimation(Component com, string animName, int id, Action cb)
        {
            Animation anim = com.GetComponent<Animation>();
            if (anim == null) return;

            anim.Stop(animName);
            anim.Play(animName);
            if (cb != null)
            {
                vp_Timer.Handle handle = new vp_Timer.Handle();

                vp_Timer.In(anim.GetClip(animName).length, (float dt) =>
                {
                    if (UIManager.Instance.IsUIOpen(id))
                    {
                        cb();
                    }
                    handle.Cancel();
                }, handle);
            }
        }

        /// <summary>
        /// Poses com at the clip's first frame without leaving it running. Rewind sets the time to
        /// 0, Play makes the clip active, Sample applies that state immediately, and Stop ends
        /// playback so the pose stays.
        /// </summary>
        public static void SampleAnimation(Component com, string animNmae)
        {
            Animation anim = com.GetComponent<Animation>();
            if (anim == null) return;

            anim.Rewind();
            anim.Play(animNmae);
            anim.Sample();
            anim.Stop();
        }

        public static void PlayAnimationQueued(Component com, string animName)
        {
            Animation anim = com.GetComponent<Animation>();
            if (anim == null) return;

            // PlayQueued starts the clip after the current animations finish instead of cutting
            // them off.
            anim.PlayQueued(animName);
        }

        //停止动画
        public static void StopAnimation(Component com, string animName)
        {
            Animation anim = com.GetComponent<Animation>();
            if (anim == null) return;

            // A null or empty name stops every clip on the Animation.
            if (string.IsNullOrEmpty(animName))
            {
                anim.Stop();
            }
            else
            {
                anim.Stop(animName);
            }
        }


        /// <summary>
        /// Switches the Animator straight to the named state without a transition. Nothing happens
        /// without an Animator.
        /// </summary>
        public static void PlayAnimator(Component com,string stateName)
        {
            Animator anim = com.GetComponent<Animator>();
            if (anim == null)
            {
                return;
            }
            anim.Play(stateName);
        }

        public static void PlaySpineAnimation(Component com, string animName,bool loop)
        {
            SkeletonGraphic skel = com.GetComponent<SkeletonGraphic>();
            if (skel == null)
            {
                return;
            }

            // ClearTracks removes every running track first, so only the new animation on track 0
            // plays.
            skel.AnimationState.ClearTracks();
            skel.AnimationState.SetAnimation(0, animName, loop);
        }

        public static void StopSpineAnimation(Component com)
        {
            SkeletonGraphic skel = com.GetComponent<SkeletonGraphic>();
            if (skel == null)
            {
                return;
            }
            skel.AnimationState.ClearTracks();
        }

        public static void SetSpineFreeze(Component com, bool freeze)
        {
            SkeletonGraphic skel = com.GetComponent<SkeletonGraphic>();
            if (skel == null)
            {
                return;
            }
            // While frozen, the SkeletonGraphic stops updating and holds its current pose.
            skel.freeze = freeze;
        }

        /// <summary>
        /// Shows the first frame of animName without playing it. Setting the animation, then
        /// calling Update(0) and LateUpdate, applies and draws the pose at time 0, and clearing the
        /// tracks stops it from advancing.
        /// </summary>
        public static void SampleSpineAnimation(Component com, string animName)
        {
            SkeletonGraphic skel = com.GetComponent<SkeletonGraphic>();
            if (skel == null)
            {
                return;
            }
            skel.AnimationState.SetAnimation(0, animName, false);
            skel.Update(0);
            skel.LateUpdate();
            skel.AnimationState.ClearTracks();
        }


        // 在执行自定义动画的时候, 需要获得chipID来运行特效
        public static void PlayCollectGoalAniamtion(Component com, uint chipId, int cellPosX, int cellPosY, Vector3 endPos, float delay, Action cb)
        {
            // UICollectGoalAnimation does the work, and the fields set below are its inputs, which
            // must be in place before Play. Without the component, nothing plays and cb never
            // runs.
            var animation = com.GetComponent<UICollectGoalAnimation>();
            if (animation == null)
            {
                return;
            }

            animation.ChipId = chipId;
            animation.EndPos = endPos;
            animation.Delay = delay;
            animation.CellPosX = cellPosX;
            animation.CellPosY = cellPosY;
            animation.CompleteCallback = cb;

            animation.Play();
        }

        // 给Image和spine添加hex颜色设置接口
        static Color GetColor(UInt64 hex)
        {
            var r = (float)((hex & 0xFF000000) >> 24) / 255;
            var g = (float)((hex & 0x00FF0000) >> 16) / 255;
            var b = (float)((hex & 0x0000FF00) >> 8) / 255;
            var a = (float)((hex & 0x000000FF)) / 255;
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Tints the whole skeleton with the same 0xRRGGBBAA layout that GetColor reads.
        /// </summary>
        public static void SetSpineHexColor(Component com, UInt64 hex)
        {
            SkeletonGraphic skel = com.GetComponent<SkeletonGraphic>();
            if (skel == null)
            {
                return;
            }
            skel.color = GetColor(hex);
        }

        public static void SetShadowColor(Shadow shadow, UInt64 hex)
        {
            if (shadow != null)
                shadow.effectColor = GetColor(hex);
        }

        public static void SetOutlineColor(Outline outline, UInt64 hex)
        {
            if (outline != null)
                outline.effectColor = GetColor(hex);
        }

        // 扩展的方法区
        public static void SetChildrenActive(Component com, bool active)
        {
            // Changes only direct children; deeper descendants keep their own activeSelf, though
            // they stay hidden while a parent is inactive.
            for (int i = 0; i < com.transform.childCount; ++i)
            {
                var child = com.transform.GetChild(i);
                if (child.gameObject.activeSelf != active)
                    child.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Returns null for a null or destroyed com instead of throwing.
        /// </summary>
        public static Transform GetParent(Component com)
        {
            if (com != null)
            {
                return com.transform.parent;
            }
            return null;
        }

        /// <summary>
        /// Raycasts every UI element under the current touch or mouse position. It sends a pointer
        /// click to the first hit, in the EventSystem's result order, whose GameObject name equals
        /// any of uiNames compared through ToString. Returns true after that single click and false
        /// when no hit matches.
        /// </summary>
        public static bool ClickNextUI(Button button, object[] uiNames)
        {
            Vector2 pos = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(pos.x, pos.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            for (int i = 0; i < results.Count; i++)
            {
                foreach (var item in uiNames)
                {
                    if (results[i].gameObject.name == item.ToString())
                    {
                        ExecuteEvents.Execute(results[i].gameObject, eventData, ExecuteEvents.pointerClickHandler);
                        return true;
                    }
                }
            }
            return false;
        }

        public static void AddButtonClick(Button button, Action luafunc)
        {
            if (button == null || luafunc == null)
            {
                return;
            }

            // The Lua delegate is wrapped in a lambda, so it can't be removed on its own with
            // RemoveListener. Only RemoveButtonClickEvents or RemoveButtonClick take it off.
            button.onClick.AddListener(() => { luafunc(); });
        }

        // 增加模拟点击行为, 让粒子生效
        public static void ExecuteButtonClick(GameObject go)
        {
            // Searches go first and then its children, and invokes the first Button found. Invoke
            // runs the onClick listeners directly, with no pointer event or visual transition.
            var btn = go.GetComponentInChildren<Button>();
            if (btn == null || btn.onClick == null)
            {
                return;
            }

            btn.onClick.Invoke();
        }

        public static void RemoveButtonClick(Button button)
        {
            if (button != null)
            {
                // Replacing the event object also drops listeners wired in the Inspector, whereas
                // RemoveButtonClickEvents below removes only listeners added from code.
                button.onClick = new Button.ButtonClickedEvent();
            }
        }

        public static void RemoveButtonClickEvents(Button button)
        {
            if (button != null)
            {
                button.onClick.RemoveAllListeners();
            }
        }


        public static void SetImageHexColor(Image image, UInt64 hex)
        {
            if (image != null)
            {
                image.color = GetColor(hex);
            }
        }

        //PoolManagerTool 获取 对象_image
        public static Component GetPoolImage(UIObjectPool pool)
        {
            // Takes an object from the pool and returns its Image, or null when it has none. Pass
            // the component back to ReleasePool when done.
            var go = pool.Get();
            return go.GetComponent<Image>();
        }

        //PoolManagerTool 获取 对象_transform
        public static Component GetPoolTransform(UIObjectPool pool)
        {
            var go = pool.Get();
            return go.GetComponent<Transform>();
        }

        //PoolManagerTool 释放
        public static void ReleasePool(UIObjectPool pool, Component com)
        {
            // Returns com's whole GameObject to the pool, whichever component was handed out.
            pool.Release(com.gameObject);
        }


        public static void AddToggleValueChanged(Toggle toggle, Action<bool> luafunc)
        {
            if (luafunc == null)
            {
                return;
            }
            // Each call adds another listener, and earlier ones stay until
            // RemoveToggleValueChanged.
            toggle.onValueChanged.AddListener((bool isOn) => { luafunc(isOn); });
        }

        public static void RemoveToggleValueChanged(Toggle toggle)
        {
            toggle.onValueChanged.RemoveAllListeners();
        }


        public static GameObject Clone(Component com)
        {
            // The copy goes under com's parent and keeps its local transform values because
            // worldPositionStays is false. It also keeps the source's active state.
            GameObject go = UnityEngine.Object.Instantiate(com.gameObject);
            go.transform.SetParent(com.transform.parent, false);
            return go;
        }

        // 增加一个统一添加点击事件的接口
        public static void AddTriggerClick(Component com, Action onClick)
        {
            // Assigning onClick replaces any handler set earlier through EventTriggerListener on
            // this GameObject, and the clicked GameObject passed to the handler is ignored.
            EventTriggerListener.Get(com.gameObject).onClick = (go) =>
            {
                onClick();
            };
        }
    }

}
