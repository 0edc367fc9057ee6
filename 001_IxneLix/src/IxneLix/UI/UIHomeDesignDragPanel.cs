/*
 * Shows a popup at a given position where the action icon can be dragged into a circle, with the
 * cost of a task looked up by id. Show stores the task id and position in static fields before
 * opening the UI, and OnOpen reads them, so both must be set before the panel opens. SetPosition
 * lays the panel out facing right, measures the description panel against the screen, and picks
 * one of four directions. SetDirection applies that direction by mirroring stored local positions
 * and angles, and SetPosition also picks the matching open and close clips. Drag handlers move the
 * icon with the pointer, spawn trail and circle particles, and snap the icon back if it is
 * released outside the circle. Clicking the cancel area closes the panel and passes the click on
 * to UI elements under it.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;

namespace IxneLix.UI
{
    /// <summary>
    /// 家园拖拽面板
    /// </summary>
    public class UIHomeDesignDragPanel : UIBase, IBeginDragHandler,
        IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        /// <summary>
        /// Side the description panel opens toward; the Bottom variants also flip it below the
        /// anchor.
        /// </summary>
        public enum Direction
        {
            Right,
            Left,
            RightBottom,
            LeftBottom
        }

        /// <summary>
        /// Static so Show can set it before the panel instance opens; OnOpen reads it.
        /// </summary>
        static int _TaskId;                     //任务id
        static Vector3 _Position;               //位置
        /// <summary>
        /// Set only when a drag begins on the action icon; OnDrag and OnEndDrag ignore drags
        /// without it.
        /// </summary>
        private bool _HasDrag = false;          //是否执行过拖拽
        /// <summary>
        /// World point on the root's plane from the previous drag event; the icon moves by the
        /// difference to the current point.
        /// </summary>
        private Vector3 _LastPosition;          //上一次坐标

        private RectTransform _RootTransform;   //父容器
        private RectTransform _ActionIconTransform; //icon父容器
        private RectTransform _CircleTransform;    //圆坐标
        private RectTransform _DescPanelTransform;  //描述父容器
        private RectTransform _GestureTansform; //手势坐标
        [System.NonSerialized]
        public Vector3 _DescPanelLocalPosition;    //描述面板localPosition
        [System.NonSerialized]
        public Vector3 _GestureLocalPosition;   //手势面板localPosition
        [System.NonSerialized]
        public Vector3 _GestureLocalEulerAngles;    //手势面板localEulerAngles

        private ParticleInstance _DragEffect;   //跟随特效
        private ParticleInstance _CircleEffect; //圆内特效
        private ParticleInstance _ActionEffect; //icon挂载特效

        private Animation _GestureAnimation;    //手势动画
        [System.NonSerialized]
        public Direction _Direction;    //方向

        public AnimationClip RightOpenAnimationClip;    //菜单右侧打开动画
        public AnimationClip RightCloseAnimationClip;   //菜单右侧关闭动画
        public AnimationClip LeftOpenAnimationClip;     //菜单左侧打开动画
        public AnimationClip LeftCloseAnimationClip;    //菜单左侧关闭动画
        public AnimationClip RightBottomOpenAnimationClip;  //菜单右下打开动画
        public AnimationClip RightBottomCloseAnimationClip; //菜单右下关闭动画
        public AnimationClip LeftBottomOpenAnimationClip;   //菜单左下打开动画
        public AnimationClip LeftBottomCloseAnimationClip;  //菜单左下关闭动画

        public AnimationClip LeftGestureAnimationClip; //左侧按钮手势动画
        public AnimationClip RightGestureAnimationClip; //右侧按钮手势动画
        public AnimationClip LeftBottomGestureAnimationClip; //左下按钮手势动画
        public AnimationClip RightBottomGestureAnimationClip; //右下按钮手势动画

        #region 实例

        private Image _imgCancelArea;
        private Image _imgCircle;
        private Image _imgGesture;
        private Transform _tranDescPanel;
        private Image _imgDescBg;
        private Transform _tranActionIcon;
        private Text _txtTitle;
        private Text _txtMoney;
        #endregion

        protected override void Awake()
        {
            base.Awake();
            AutoInit();
            ManualInit();
        }
        public override void OnOpen()
        {
            // Returns the icon to its anchor, undoing a drop that left it inside the circle on an
            // earlier open.
            _ActionIconTransform.anchoredPosition = Vector3.zero;
            _imgGesture.gameObject.SetActive(true);
            var task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(_TaskId);
            // Shows the task's cost_count as the price text.
            _txtMoney.text = task.cost_count.ToString();

            // Hides every existing child of the icon; the effect created next is added after this,
            // so it stays visible.
            _ActionIconTransform.transform.ForeachChild(t=>
            {
                t.gameObject.SetActive(false);
            });
            _ActionEffect = GetEffect("Scene_vfx_quan02", _ActionIconTransform);//第一次显示特效

            // Runs before base.OnOpen, so the direction and clips are set by the time the base
            // open logic runs.
            SetPosition(_Position);
            base.OnOpen();
        }

        public override void OnOpenAnimCompleted()
        {
            base.OnOpenAnimCompleted();
            // The gesture hint appears only after the open animation finishes, playing the clip
            // for the direction chosen in SetPosition.
            SetGestureActive(true);
        }

        /// <summary>
        /// 回收粒子特效
        /// </summary>
        private void RecycleEffects()
        {
            // Each effect is returned to the particle cache and its field cleared, so a second
            // call does nothing and the drag handlers' null checks see the effect gone.
            if (_DragEffect != null)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_DragEffect);
                _DragEffect = null;

            }
            if (_CircleEffect != null)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_CircleEffect);
                _CircleEffect = null;
            }
            if (_ActionEffect != null)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_ActionEffect);
                _ActionEffect = null;
            }

        }
        public override void OnClose()
        {
            base.OnClose();
            RecycleEffects();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// 自动生成初始化
        /// </summary>
        private void AutoInit()
        {
            // Paths are fixed child names under this panel; a missing child makes Find return null
            // and the GetComponent call throw.
            _imgCancelArea = transform.Find("cancelArea$").GetComponent<Image>();
            _imgCircle = transform.Find("img_circle$").GetComponent<Image>();
            _imgGesture = transform.Find("img_gesture$").GetComponent<Image>();
            _tranDescPanel = transform.Find("BG_descPanel$").GetComponent<Transform>();
            _imgDescBg = transform.Find("BG_descPanel$/img_descBg$").GetComponent<Image>();
            _tranActionIcon = transform.Find("BG_descPanel$/actionIcon$").GetComponent<Transform>();
            _txtTitle = transform.Find("BG_descPanel$/txt_title$").GetComponent<Text>();
            _txtMoney = transform.Find("BG_descPanel$/txt_money$").GetComponent<Text>();}

        /// <summary>
        /// 手动初始化
        /// </summary>
        private void ManualInit()
        {
            _RootTransform = this.rectTransform();
            _ActionIconTransform = this._tranActionIcon.rectTransform();
            _CircleTransform = _imgCircle.rectTransform;
            _DescPanelTransform = this._tranDescPanel.rectTransform();
            _DescPanelLocalPosition = _DescPanelTransform.localPosition;
            _GestureTansform = _imgGesture.rectTransform;
            _GestureLocalPosition = _GestureTansform.localPosition;
            _GestureLocalEulerAngles = _GestureTansform.localEulerAngles;
            // Each assigned gesture clip is registered under its own name so SetGestureActive can
            // play it by name.
            _GestureAnimation=_imgGesture.GetComponent<Animation>();
            if (LeftGestureAnimationClip != null)
            {
                _GestureAnimation.AddClip(LeftGestureAnimationClip, LeftGestureAnimationClip.name);
            }
            if (RightGestureAnimationClip != null)
            {
                _GestureAnimation.AddClip(RightGestureAnimationClip, RightGestureAnimationClip.name);
            }
            if (LeftBottomGestureAnimationClip != null)
            {
                _GestureAnimation.AddClip(LeftBottomGestureAnimationClip, LeftBottomGestureAnimationClip.name);
            }
            if (RightBottomGestureAnimationClip != null)
            {
                _GestureAnimation.AddClip(RightBottomGestureAnimationClip, RightBottomGestureAnimationClip.name);
            }
        }

        /// <summary>
        /// 设置位置,计算是否越界
        /// </summary>
        private void SetPosition(Vector3 position)
        {
            _RootTransform.anchoredPosition3D = position;
            // The cancel area is offset by the negated position, cancelling the root's move; e.g.
            // a root at (300, -120) puts the cancel area at (-300, 120) relative to it.
            _imgCancelArea.rectTransform.anchoredPosition3D = -position;
            // Measured from the right-facing layout: the right open clip is sampled at its last
            // frame so the bounds below reflect the fully opened panel.
            SetDirection(Direction.Right);
            if (RightOpenAnimationClip != null)
            {
                RightOpenAnimationClip.SampleAnimation(gameObject, RightOpenAnimationClip.length);
            }
            Bounds bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(UIManager.Instance.UIRoot, _DescPanelTransform);
            // Overflow past the right edge flips left; a panel top within 50 units of the screen
            // top flips it downward, e.g. with yMax 540 a top at 500 is not below 490, so a Bottom
            // variant is used.
            if (bounds.max.x > UIManager.Instance.ScreenRect.xMax)
            {
                if (bounds.max.y < UIManager.Instance.ScreenRect.yMax - 50)
                {
                    SetDirection(Direction.Left);
                    OpenAnimationClip = LeftOpenAnimationClip;
                    CloseAnimationClip = LeftCloseAnimationClip;
                }
                else
                {
                    SetDirection(Direction.LeftBottom);
                    OpenAnimationClip = LeftBottomOpenAnimationClip;
                    CloseAnimationClip = LeftBottomCloseAnimationClip;
                }
            }
            else if (bounds.max.y < UIManager.Instance.ScreenRect.yMax - 50)
            {
                SetDirection(Direction.Right);
                OpenAnimationClip = RightOpenAnimationClip;
                CloseAnimationClip = RightCloseAnimationClip;
            }
            else
            {
                SetDirection(Direction.RightBottom);
                OpenAnimationClip = RightBottomOpenAnimationClip;
                CloseAnimationClip = RightBottomCloseAnimationClip;
            }
            // _animation comes from the base class; it is created here when absent so the chosen
            // clips have a component to hold them.
            if (_animation == null)
            {
                _animation = gameObject.AddComponent<Animation>();
            }
            
            // Clips from an earlier open are removed by name before the new pair is added, since
            // another position may pick different clips.
            if (_animation.GetClip(OpenAnimationName) != null)
            {
                _animation.RemoveClip(OpenAnimationName);
            }
            if (_animation.GetClip(CloseAnimationName) != null)
            {
                _animation.RemoveClip(CloseAnimationName);
            }
            if (OpenAnimationClip != null)
            {
				_animation.AddClip(OpenAnimationClip, OpenAnimationName);
            }
            if (CloseAnimationClip != null)
            {
                _animation.AddClip(CloseAnimationClip, CloseAnimationName);
            }
        }
        /// <summary>
        /// 设置朝向
        /// </summary>
        public void SetDirection(Direction direction)
        {
            // Lets SetDirection run before Awake by initializing the references itself.
            if (_RootTransform == null)
            {
                AutoInit();
                ManualInit();
            }

            _Direction = direction;
            Vector3 descLocalPos = _DescPanelLocalPosition;
            Vector3 gestureLocalPos = _GestureLocalPosition;
            Vector3 gestureLocalAngle = _GestureLocalEulerAngles;
            // Left variants negate the x of the panel and the gesture, negate the gesture's z
            // angle, and mirror the background with a negative x scale and its pivot on the right
            // edge; e.g. a panel at (150, 40) moves to (-150, 40).
            if (direction == Direction.Left||direction==Direction.LeftBottom)
            {
                descLocalPos.x = -descLocalPos.x;
                // When facing left the icon is anchored to the panel's right edge; otherwise it is
                // anchored to the left edge.
                _ActionIconTransform.anchorMax = new Vector2(1, 0.5f);
                _ActionIconTransform.anchorMin = new Vector2(1, 0.5f);
                gestureLocalPos.x = -_GestureLocalPosition.x;
                gestureLocalAngle.z = -gestureLocalAngle.z;
                _imgDescBg.rectTransform.pivot = new Vector2(1, 0.5f);
                _imgDescBg.rectTransform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                _ActionIconTransform.anchorMax = new Vector2(0, 0.5f);
                _ActionIconTransform.anchorMin = new Vector2(0, 0.5f);
                _imgDescBg.rectTransform.pivot = new Vector2(0, 0.5f);
                _imgDescBg.rectTransform.localScale = Vector3.one;
            }
            // Bottom variants negate y and turn the gesture a further 90 degrees; e.g. a stored
            // angle of 20 becomes -20 + 90 = 70 for LeftBottom and 20 - 90 = -70 for RightBottom.
            if (direction == Direction.LeftBottom||direction==Direction.RightBottom)
            {
                descLocalPos.y = -descLocalPos.y;
                gestureLocalPos.y = -gestureLocalPos.y;
                gestureLocalAngle.z += direction == Direction.RightBottom ? -90 : 90;
            }
            _DescPanelTransform.localPosition = descLocalPos;
            _GestureTansform.localPosition = gestureLocalPos;
            _GestureTansform.localEulerAngles = gestureLocalAngle;
        }

        /// <summary>
        /// 设置手势活跃度
        /// </summary>
        private void SetGestureActive(bool isActive)
        {
            // Only the clip matching _Direction is played; with no clip for that direction the
            // gesture is shown without animating.
            _GestureTansform.gameObject.SetActive(isActive);
            if (isActive)
            {
                _GestureAnimation.enabled = true;
                if (_Direction == Direction.Left)
                {
                    if (LeftGestureAnimationClip != null)
                    {
                        _GestureAnimation.Play(LeftGestureAnimationClip.name);
                    }
                }else if (_Direction == Direction.Right)
                {
                    if (RightGestureAnimationClip != null)
                    {
                        _GestureAnimation.Play( RightGestureAnimationClip.name);
                    }
                }else if (_Direction == Direction.LeftBottom)
                {
                    if (LeftBottomGestureAnimationClip != null)
                    {
                        _GestureAnimation.Play(LeftBottomGestureAnimationClip.name);
                    }
                }else if (_Direction == Direction.RightBottom)
                {
                    if (RightBottomGestureAnimationClip != null)
                    {
                        _GestureAnimation.Play(RightBottomGestureAnimationClip.name);
                    }
                }
            }
        }

        /// <summary>
        /// Stores its arguments statically for OnOpen, so a second Show before the panel opens
        /// overwrites the first call's values.
        /// </summary>
        public static void Show(int taskId, Vector3 position)
        {
            _TaskId = taskId;
            _Position = position;
            UIManager.Instance.OpenUI(EUIIDs.UIHomeDesignDragPanel);
        }

        private bool IsInCircle()
        {
            // Adds the icon's local position to its parent's, giving the icon's offset in the
            // grandparent's space, and compares its squared length with the squared half-width of
            // the circle. E.g. a width of 200 gives a radius of 100, and an offset of (60, 70)
            // gives 8500 < 10000, so it counts as inside; a point exactly on the edge counts as
            // outside.
            float localX = _ActionIconTransform.localPosition.x + _ActionIconTransform.parent.localPosition.x;
            float localY = _ActionIconTransform.localPosition.y + _ActionIconTransform.parent.localPosition.y;
            float radius = _CircleTransform.sizeDelta.x / 2;
            return localX * localX + localY * localY < radius * radius;
        }
        private ParticleInstance GetEffect(string name, Transform parent)
        {
            // Local position, rotation and scale are reset after parenting so the effect sits at
            // the parent's origin.
            ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(name, EParticleType.UI, LayerMask.NameToLayer("UI"));
            effect.SetParent(parent);
            effect.rootTran.localPosition = Vector3.zero;
            effect.rootTran.localEulerAngles = Vector3.zero;
            effect.rootTran.localScale = Vector3.one;
            return effect;
        }
        #region 事件监听
        public void OnBeginDrag(PointerEventData eventData)
        {
            // A drag starts only if it begins on the icon and the pointer can be projected onto
            // the root's plane; that projected point seeds _LastPosition.
            if (RectTransformUtility.RectangleContainsScreenPoint(this._ActionIconTransform, eventData.position, eventData.pressEventCamera)
               && RectTransformUtility.ScreenPointToWorldPointInRectangle(_RootTransform, eventData.position, eventData.pressEventCamera, out _LastPosition))
            {
                _HasDrag = true;
                // The gesture hint is hidden while dragging, and the trail effect is parented to
                // the icon so it moves with it.
                this.SetGestureActive(false);
                _DragEffect = GetEffect("Scene_vfx_trail", _ActionIconTransform);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_HasDrag)
                return;
            Vector3 worldPoint;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_RootTransform, eventData.position, eventData.pressEventCamera, out worldPoint))
            {
                // Moving by the world delta rather than jumping to the pointer keeps the icon's
                // offset from where it was grabbed.
                _ActionIconTransform.position += (worldPoint - _LastPosition);
                _LastPosition = worldPoint;
            }
            // The circle effect is spawned on entering and returned to the cache on leaving, so at
            // most one exists at a time.
            if (IsInCircle())
            {
                if (_CircleEffect == null)
                {
                    _CircleEffect = GetEffect("Scence_vfx_yuan", _CircleTransform);
                }
            }
            else
            {
                if (_CircleEffect != null)
                {
                    MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_CircleEffect);
                    _CircleEffect = null;
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!_HasDrag)
                return;
            _HasDrag = false;
            if (_DragEffect != null)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_DragEffect);
                _DragEffect = null;
            }
            if (_CircleEffect != null)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_CircleEffect);
                _CircleEffect = null;
            }
            // A drop inside the circle leaves the icon there; otherwise it returns to its anchor.
            if (!IsInCircle())
            {
                _ActionIconTransform.anchoredPosition = Vector3.zero;
            }
            this.SetGestureActive(true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only a press that started on the cancel area counts, since rawPointerPress is the
            // object first hit.
            if (eventData.rawPointerPress == _imgCancelArea.gameObject)
            {
                RecycleEffects();
                _GestureAnimation.enabled = false;
                CloseWindow();
                ClientEventHelper.PushEvent(500017);
                // The click is then raycast again and sent as a click to every other hit under the
                // UI camera, from the last result to the first, so elements under the cancel area
                // still get the tap.
                var results = new List<RaycastResult>();
                 EventSystem.current.RaycastAll(eventData,results);
                for (int i = results.Count-1; i >= 0; i--)
                {
                    if(results[i].gameObject==_imgCancelArea.gameObject)
                        continue;
                    // Hits from raycasters whose event camera is not the UI camera are skipped.
                    if(results[i].module.eventCamera!=UIManager.Instance.UICamara)
                        continue;
                    ExecuteEvents.Execute<IPointerClickHandler>(results[i].gameObject, eventData, ExecuteEvents.pointerClickHandler);
                    
                }
            }
          

        }
        #endregion
    }
}
