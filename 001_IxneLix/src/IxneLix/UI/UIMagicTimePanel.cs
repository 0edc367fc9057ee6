/*
 * Runs a pattern-tracing game over eight touch points. After the open animation, InitData finds
 * the config entry for m_CurMagicID, shows or hides three points by mode, and starts a coroutine
 * that draws guide lines through the configured point order before input is accepted. The player
 * then drags across the points: TOUCH_POINT and EXIT_POINT client events (registered in OnOpen,
 * removed in OnClose) report which point the finger reached, while the drag callbacks stretch the
 * current line toward the finger. On drag end the touched sequence is compared with the configured
 * one. A mismatch counts a failure, activates _imgfailed and resets after 1.5 seconds; a match
 * activates one result image chosen by the failure count and closes the panel. OnClose pools or
 * destroys the lines, resets all state and raises OnMagicTimeExit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxneLix.UI
{
    public class UIMagicTimePanel : UIBase, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Looked up in the config when InitData runs, so SetMagicID only takes effect if it is
        /// called before the open animation completes; otherwise 2 is used.
        /// </summary>
        private int m_CurMagicID = 2;
        /// <summary>
        /// Index (0..7) into m_Points of the point the current line starts from; -1 means no point
        /// yet. GenerateLine reads it to place each new line.
        /// </summary>
        private int m_CurPointIdx = -1;
        /// <summary>
        /// Point index held before the latest touch; paired with m_CurPointIdx to record a drawn
        /// segment.
        /// </summary>
        private int m_PrePointIdx = 0;
        /// <summary>
        /// Failed attempts in this opening; ShowResult picks the grade from it.
        /// </summary>
        private int m_PlayCount = 0;
        /// <summary>
        /// Set by OnBeginDrag and cleared by OnEndDrag; while it is true, point touches extend the
        /// path.
        /// </summary>
        private bool m_Touching = false;
        /// <summary>
        /// True from a point touch until the EXIT_POINT event; while set, OnDrag leaves the line
        /// snapped to the touched point.
        /// </summary>
        private bool m_EnterPoint = false;
        /// <summary>
        /// Blocks new drags while an attempt is being judged, shown or cleared.
        /// </summary>
        private bool m_Complete = false;
        /// <summary>
        /// Stays false until the guide animation ends, and no input is accepted before that.
        /// </summary>
        private bool m_Guided = false;
        private bool m_Success = false;

        /// <summary>
        /// Line being stretched: a guide line during the animation, otherwise the operate line that
        /// follows the finger.
        /// </summary>
        private RectTransform m_CurLineRect;

        /// <summary>
        /// Point numbers touched by the player, 1-based like m_MagicOrder; touching m_Points[0]
        /// then m_Points[4] stores 1, 5.
        /// </summary>
        private List<int> m_PlayerOrder = new List<int>();

        /// <summary>
        /// Slot i holds the point whose number is i + 1; FindUIElements fills it.
        /// </summary>
        private MagicPoint[] m_Points = new MagicPoint[8];
        //引导杖
        private List<RectTransform> m_GuideLines = new List<RectTransform>();
        //操作杖 （展示的）
        private List<RectTransform> m_OperateLines = new List<RectTransform>();
        //操作杖 （上一管抵达的）
        private List<RectTransform> m_OperateCycleLines = new List<RectTransform>();

        /// <summary>
        /// Segments already drawn, stored as pairs of point indices, so CheckLineRepeate can refuse
        /// to draw the same segment twice.
        /// </summary>
        private List<LinePort> m_LinePortInfos = new List<LinePort>();

        /// <summary>
        /// Configured 1-based point numbers the player must trace in order. StartGuildeLine reads
        /// its first entry, so it must not be empty.
        /// </summary>
        private List<int> m_MagicOrder;
     
        private const int LINE_SOUND_ID = 4003;

        /// <summary>
        /// Raised at the end of every OnClose, after all state has been reset.
        /// </summary>
        public static Action OnMagicTimeExit;

        /// <summary>
        /// Setting it to 3 or more before a success shows the skip button, which closes the panel.
        /// Setting it lower never hides the button; OnClose and ShowResult do that.
        /// </summary>
        private int PlayCount
        {
            get { return m_PlayCount; }
            set
            {
                m_PlayCount = value;
                if (m_PlayCount >= 3 && m_Success == false)
                {
                    _btnSkip.gameObject.SetActive(true);
                }
            }
        }

        public UIMagicTimePanel()
        {
        }
        /// <summary>
        /// AutoInit must run before ManualInit, which attaches a listener to _btnSkip.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            AutoInit();
            ManualInit();
        }
        public override void OnOpenAnimCompleted()
        {
            base.OnOpenAnimCompleted();

            InitData();
        }
        /// <summary>
        /// Point events are handled only while the panel is open; OnClose removes the same two
        /// handlers.
        /// </summary>
        public override void OnOpen()
        {
            base.OnOpen();
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)EClientEventType.TOUCH_POINT, OnTouchPoint);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)EClientEventType.EXIT_POINT, OnExitPoint);
        }
        public override void OnClose()
        {
            base.OnClose();
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)EClientEventType.TOUCH_POINT, OnTouchPoint, true);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)EClientEventType.EXIT_POINT, OnExitPoint, true);
            // Puts the fields back to the values a fresh opening expects. m_CurMagicID and
            // m_MagicOrder are kept, and InitData reads them again.
            m_CurPointIdx = -1;
            m_PrePointIdx = 0;
            // Set through the property. 0 is below 3, so the skip button is not shown here, and it
            // is hidden further down.
            PlayCount = 0;
            m_Complete = false;
            m_Touching = false;
            m_Guided = false;
            m_EnterPoint = false;
            m_Success = false;
            m_CurLineRect = null;
            // Operate lines are zeroed and kept in the pool for the next opening, while guide
            // lines are destroyed.
            foreach (var item in m_OperateLines)
            {
                CycleLine(item, false);
            }
            if (m_GuideLines.Count > 0)
            {
                for (int i = m_GuideLines.Count - 1; i >= 0; i--)
                {
                    GameObject.Destroy(m_GuideLines[i].gameObject);
                }
                m_GuideLines.Clear();
            }
            // Calls Init on each point, so the next InitData starts from the same point state.
            foreach (var item in m_Points)
            {
                item.Init();
            }
            m_OperateLines.Clear();
            m_PlayerOrder.Clear();
            m_LinePortInfos.Clear();
            _imggreat.gameObject.SetActive(false);
            _imgperfect.gameObject.SetActive(false);
            _imggood.gameObject.SetActive(false);
            _imgfailed.gameObject.SetActive(false);
            _imgcool.gameObject.SetActive(false);
            _btnSkip.gameObject.SetActive(false);
           
            OnMagicTimeExit();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
        }
        #region 生成器自动生成的Widget引用变量定义，此区域internal，严禁在这里加逻辑代码！！

        private Image _imggreat;
        private Image _imgperfect;
        private Image _imggood;
        private Image _imgfailed;
        private Image _imgcool;
        private Button _btnSkip;

        /// <summary>
        /// Paths follow the prefab hierarchy. If a node is renamed, Find returns null and the
        /// GetComponent call throws.
        /// </summary>
        private void AutoInit()
        {
            _imggreat = transform.Find("img_bg/effect_result/img_great$").GetComponent<Image>();
            _imgperfect = transform.Find("img_bg/effect_result/img_perfect$").GetComponent<Image>();
            _imggood = transform.Find("img_bg/effect_result/img_good$").GetComponent<Image>();
            _imgfailed = transform.Find("img_bg/effect_result/img_failed$").GetComponent<Image>();
            _imgcool = transform.Find("img_bg/effect_result/img_cool$").GetComponent<Image>();
            _btnSkip = transform.Find("img_bg/btn_skip$").GetComponent<Button>();
        }
        #endregion
        #region 需要手写的逻辑层代码请写在paritial文件中，侧文件请参考MonoBehaviourUI;

        private Transform _point1;
        private Transform _point2;
        private Transform _point3;
        private Transform _point4;
        private Transform _point5;
        private Transform _point6;
        private Transform _point7;
        private Transform _point8;

        private RectTransform m_GuideLine;
        private RectTransform m_OperateLine;

        /// <summary>
        /// The skip button ends the game early by closing the panel.
        /// </summary>
        private void ManualInit()
        {
            FindUIElements();
            _btnSkip.onClick.AddListener(CloseWindow);
        }

        /// <summary>
        /// Each of the eight point nodes gets a new MagicPoint carrying its index and its disable,
        /// enable, active and glow children. The slot in m_Points is the number in the node name
        /// minus one. The two template lines cloned by GenerateLine are bound at the end.
        /// </summary>
        private void FindUIElements()
        {
            _point1 = transform.Find("img_bg/points#/point1$").GetComponent<Transform>();
            m_Points[0] = _point1.gameObject.AddComponent<MagicPoint>();
            m_Points[0].m_Idx = 0;
            m_Points[0].m_imgdisable = transform.Find("img_bg/points#/point1$/img_disable1$").GetComponent<Image>();
            m_Points[0].m_imgenable = transform.Find("img_bg/points#/point1$/img_enable1$").GetComponent<Image>();
            m_Points[0].m_tranactive = transform.Find("img_bg/points#/point1$/effect_active1$").GetComponent<Transform>();
            m_Points[0].m_tranglow = transform.Find("img_bg/points#/point1$/effect_glow1$").GetComponent<Transform>();
            _point2 = transform.Find("img_bg/points#/point2$").GetComponent<Transform>();
            m_Points[1] = _point2.gameObject.AddComponent<MagicPoint>();
            m_Points[1].m_Idx = 1;
            m_Points[1].m_imgdisable = transform.Find("img_bg/points#/point2$/img_disable2$").GetComponent<Image>();
            m_Points[1].m_imgenable = transform.Find("img_bg/points#/point2$/img_enable2$").GetComponent<Image>();
            m_Points[1].m_tranactive = transform.Find("img_bg/points#/point2$/effect_active2$").GetComponent<Transform>();
            m_Points[1].m_tranglow = transform.Find("img_bg/points#/point2$/effect_glow2$").GetComponent<Transform>();
            _point3 = transform.Find("img_bg/points#/point3$").GetComponent<Transform>();
            m_Points[2] = _point3.gameObject.AddComponent<MagicPoint>();
            m_Points[2].m_Idx = 2;
            m_Points[2].m_imgdisable = transform.Find("img_bg/points#/point3$/img_disable3$").GetComponent<Image>();
            m_Points[2].m_imgenable = transform.Find("img_bg/points#/point3$/img_enable3$").GetComponent<Image>();
            m_Points[2].m_tranactive = transform.Find("img_bg/points#/point3$/effect_active3$").GetComponent<Transform>();
            m_Points[2].m_tranglow = transform.Find("img_bg/points#/point3$/effect_glow3$").GetComponent<Transform>();
            _point4 = transform.Find("img_bg/points#/point4$").GetComponent<Transform>();
            m_Points[3] = _point4.gameObject.AddComponent<MagicPoint>();
            m_Points[3].m_Idx = 3;
            m_Points[3].m_imgdisable = transform.Find("img_bg/points#/point4$/img_disable4$").GetComponent<Image>();
            m_Points[3].m_imgenable = transform.Find("img_bg/points#/point4$/img_enable4$").GetComponent<Image>();
            m_Points[3].m_tranactive = transform.Find("img_bg/points#/point4$/effect_active4$").GetComponent<Transform>();
            m_Points[3].m_tranglow = transform.Find("img_bg/points#/point4$/effect_glow4$").GetComponent<Transform>();
            _point5 = transform.Find("img_bg/points#/point5$").GetComponent<Transform>();
            m_Points[4] = _point5.gameObject.AddComponent<MagicPoint>();
            m_Points[4].m_Idx = 4;
            m_Points[4].m_imgdisable = transform.Find("img_bg/points#/point5$/img_disable5$").GetComponent<Image>();
            m_Points[4].m_imgenable = transform.Find("img_bg/points#/point5$/img_enable5$").GetComponent<Image>();
            m_Points[4].m_tranactive = transform.Find("img_bg/points#/point5$/effect_active5$").GetComponent<Transform>();
            m_Points[4].m_tranglow = transform.Find("img_bg/points#/point5$/effect_glow5$").GetComponent<Transform>();
            _point6 = transform.Find("img_bg/points#/point6$").GetComponent<Transform>();
            m_Points[5] = _point6.gameObject.AddComponent<MagicPoint>();
            m_Points[5].m_Idx = 5;
            m_Points[5].m_imgdisable = transform.Find("img_bg/points#/point6$/img_disable6$").GetComponent<Image>();
            m_Points[5].m_imgenable = transform.Find("img_bg/points#/point6$/img_enable6$").GetComponent<Image>();
            m_Points[5].m_tranactive = transform.Find("img_bg/points#/point6$/effect_active6$").GetComponent<Transform>();
            m_Points[5].m_tranglow = transform.Find("img_bg/points#/point6$/effect_glow6$").GetComponent<Transform>();
            _point7 = transform.Find("img_bg/points#/point7$").GetComponent<Transform>();
            m_Points[6] = _point7.gameObject.AddComponent<MagicPoint>();
            m_Points[6].m_Idx = 6;
            m_Points[6].m_imgdisable = transform.Find("img_bg/points#/point7$/img_disable7$").GetComponent<Image>();
            m_Points[6].m_imgenable = transform.Find("img_bg/points#/point7$/img_enable7$").GetComponent<Image>();
            m_Points[6].m_tranactive = transform.Find("img_bg/points#/point7$/effect_active7$").GetComponent<Transform>();
            m_Points[6].m_tranglow = transform.Find("img_bg/points#/point7$/effect_glow7$").GetComponent<Transform>();
            _point8 = transform.Find("img_bg/points#/point8$").GetComponent<Transform>();
            m_Points[7] = _point8.gameObject.AddComponent<MagicPoint>();
            m_Points[7].m_Idx = 7;
            m_Points[7].m_imgdisable = transform.Find("img_bg/points#/point8$/img_disable8$").GetComponent<Image>();
            m_Points[7].m_imgenable = transform.Find("img_bg/points#/point8$/img_enable8$").GetComponent<Image>();
            m_Points[7].m_tranactive = transform.Find("img_bg/points#/point8$/effect_active8$").GetComponent<Transform>();
            m_Points[7].m_tranglow = transform.Find("img_bg/points#/point8$/effect_glow8$").GetComponent<Transform>();
            m_GuideLine = transform.Find("img_bg/line/img_guide").GetComponent<RectTransform>();
            m_OperateLine = transform.Find("img_bg/line/img_operate").GetComponent<RectTransform>();
        }

        /// <summary>
        /// Must be called before the open animation completes, because InitData reads the id at
        /// that point.
        /// </summary>
        public void SetMagicID(int id)
        {
            m_CurMagicID = id;
        }
        /// <summary>
        /// Points are reset first. If no config entry has the id, an error is logged and the guide
        /// never starts, so m_Guided stays false and all input is ignored.
        /// </summary>
        private void InitData()
        {
            foreach (var p in m_Points)
            {
                p.Init();
            }
            Common.Config.PBMagicTimes game = AppFacade.Instance.gameConfigManager.GetXmlByName<Common.Config.PBMagicTimes>("magictime_config");
            PBMagicTime pt = game.magictimes.Find(x => { return x.id == m_CurMagicID; });
            if (pt == null)
            {
                Debug.LogError("Invalid magicTime id:" + m_CurMagicID);
                return;
            }
            SetMode(pt.mode);
            m_MagicOrder = pt.active_points;
            StartCoroutine(StartGuildeLine());
        }

        /// <summary>
        /// Hard mode shows m_Points[2], [3] and [5] (nodes point3, point4 and point6); any other
        /// mode hides them. The length check always passes with the fixed array of eight.
        /// </summary>
        private void SetMode(EModeType mode)
        {
            if (m_Points != null && m_Points.Length >= 8)
            {
                if (mode == EModeType.Mode_Hard)
                {
                    m_Points[2].gameObject.SetActive(true);
                    m_Points[3].gameObject.SetActive(true);
                    m_Points[5].gameObject.SetActive(true);
                }
                else
                {
                    m_Points[2].gameObject.SetActive(false);
                    m_Points[3].gameObject.SetActive(false);
                    m_Points[5].gameObject.SetActive(false);
                }
            }
        }

        IEnumerator StartGuildeLine()
        {
            int idx = 0;
            // Must be set before GenerateLine, which places each new line at
            // m_Points[m_CurPointIdx].
            m_CurPointIdx = m_MagicOrder[idx] - 1;
            MagicPoint point = m_Points[m_MagicOrder[idx] - 1];
            while (idx < m_MagicOrder.Count - 1)
            {
                idx++;
                m_CurLineRect = GenerateLine(true);
                float distance = Vector3.Distance(point.transform.localPosition, m_Points[m_MagicOrder[idx] - 1].transform.localPosition);

                // The angle is worked out in screen space, from both world positions projected
                // through the UI camera.
                SetGuideLineRect(RectTransformUtility.WorldToScreenPoint(UIManager.Instance.UICamara, m_Points[m_MagicOrder[idx] - 1].transform.position));

                Vector2 rectSize = m_CurLineRect.sizeDelta;
                while (m_CurLineRect.sizeDelta.x < distance)
                {
                    rectSize.x += 30f;
                    m_CurLineRect.sizeDelta = rectSize;
                    yield return null;
                }
                // Move the start to the point just reached, so the next line begins where this one
                // ended.
                point = m_Points[m_MagicOrder[idx] - 1];
                m_CurPointIdx = m_MagicOrder[idx] - 1;
                yield return null;
            }
            yield return new WaitForSeconds(0.5f);
            ShowGuidedPoint();
            m_CurLineRect = null;
            m_CurPointIdx = -1;
            for (int i = m_GuideLines.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(m_GuideLines[i].gameObject);
            }
            m_GuideLines.Clear();

            m_Guided = true;
        }
        /// <summary>
        /// Only rotates the line; the caller grows its width. The angle is measured from local
        /// left. For a target straight above, Vector2.Angle gives 90 and the sign of y is 1, so z =
        /// -90. A target straight to the right gives 180, and since Mathf.Sign(0) is 1, z = -180.
        /// </summary>
        private void SetGuideLineRect(Vector2 targetPos)
        {
            Vector2 startPos = RectTransformUtility.WorldToScreenPoint(UIManager.Instance.UICamara, m_CurLineRect.position);
            Vector3 angle = m_CurLineRect.localEulerAngles;
            Vector2 tempp = targetPos - startPos;
            angle.z = Vector2.Angle(Vector2.left, tempp.normalized) * -Mathf.Sign(tempp.y);
            m_CurLineRect.localEulerAngles = angle;
        }
        /// <summary>
        /// Runs after the guide and after every reset, calling ShowActiveFx(true) on all eight
        /// points.
        /// </summary>
        private void ShowGuidedPoint()
        {
            foreach (var point in m_Points)
            {
                point.ShowActiveFx(true);
            }
        }
        /// <summary>
        /// Ignored until the guide finishes and while an attempt is pending. If exactly one point
        /// has been touched when the drag starts, ShowGlowFx is called on it here, because
        /// OnTouchPoint skips the glow for the first point.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_Complete == true || m_Guided == false)
            {
                return;
            }
            if (m_Touching == false)
            {
                m_Touching = true;
                if (OperatePointCount == 1)
                {
                    m_Points[m_CurPointIdx].ShowGlowFx();
                }
            }
        }
        /// <summary>
        /// Number of points touched so far in this attempt.
        /// </summary>
        private int OperatePointCount
        {
            get
            {
                return m_PlayerOrder.Count;
            }
        }
        /// <summary>
        /// Nothing is drawn until a first point is touched. While the finger is inside a point, the
        /// line stays snapped. Once the finger leaves, a new operate line starts at the last
        /// touched point if there are fewer lines than touched points, and it then follows the
        /// finger.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (OperatePointCount == 0)
            {
                return;
            }
            if (m_Touching == true && m_EnterPoint == false)
            {
                if (m_OperateLines.Count < OperatePointCount)
                {
                    m_CurLineRect = GenerateLine(false);
                }
                SetLineRect(eventData.position);
            }
        }
        /// <summary>
        /// Judging happens only when at least one operate line exists.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_Touching == true)
            {
                if (m_OperateLines.Count > 0)
                {
                    m_Complete = true;
                    m_Touching = false;
                    JudgeOrder();
                }
            }
        }

        /// <summary>
        /// A single line with no recorded segment (one point touched, then released) is cleared at
        /// once without counting a failure. Otherwise, when lines are not fewer than touched
        /// points, the trailing line from the last point to the finger is recycled: touching 1, 5,
        /// 3 with three lines leaves two. The sequence must then match m_MagicOrder exactly in
        /// length and order.
        /// </summary>
        private void JudgeOrder()
        {
            if (m_OperateLines.Count == 1 && m_LinePortInfos.Count == 0)
            {
                StartCoroutine(ClearLine(0f));
                return;
            }
            if (m_OperateLines.Count >= OperatePointCount)
            {
                CycleLine(m_OperateLines[m_OperateLines.Count - 1], false);
                m_OperateLines.RemoveAt(m_OperateLines.Count - 1);
            }
            if (m_PlayerOrder.Count == m_MagicOrder.Count)
            {
                for (int i = 0; i < m_PlayerOrder.Count; i++)
                {
                    if (m_PlayerOrder[i] != m_MagicOrder[i])
                    {
                        // On the third failure this reveals the skip button through the PlayCount
                        // setter.
                        PlayCount++;
                        //开始一轮新的施法
                        StartCoroutine(ClearLine(1.5f));
                        return;
                    }
                }
                m_Success = true;
                ShowResult();
            }
            else
            {
                PlayCount++;
                StartCoroutine(ClearLine(1.5f));
            }

        }
        /// <summary>
        /// The grade comes from failures before the success: 0 shows _imgperfect, 1 _imggreat, 2
        /// _imgcool, and 3 or more _imggood, which also hides the skip button. CloseWindow is
        /// invoked by name two seconds later. m_Complete stays true, so no new drag starts in the
        /// meantime.
        /// </summary>
        void ShowResult()
        {
            m_Complete = true;
            if (PlayCount == 0)
            {
                _imgperfect.gameObject.SetActive(true);
            }
            else if (PlayCount == 1)
            {
                _imggreat.gameObject.SetActive(true);
            }
            else if (PlayCount == 2)
            {
                _imgcool.gameObject.SetActive(true);
            }
            else
            {
                _imggood.gameObject.SetActive(true);
                if (_btnSkip.gameObject.activeSelf)
                {
                    _btnSkip.gameObject.SetActive(false);
                }
            }
            Invoke("CloseWindow", 2.0f);
        }
        /// <summary>
        /// With t = 0, _imgfailed is not shown, so a lone tap resets without feedback. After the
        /// wait, the attempt state is cleared, operate lines go back to the pool and the active
        /// effects are shown again. Because m_CurPointIdx is -1, the next touch starts a new path
        /// without recording a segment.
        /// </summary>
        IEnumerator ClearLine(float t = 1.5f)
        {
            if (t != 0)
            {
                ShowFailed(true);
            }
            yield return new WaitForSeconds(t);
            m_PlayerOrder.Clear();
            m_LinePortInfos.Clear();
            m_CurPointIdx = -1;
            m_Complete = false;
            m_CurLineRect = null;

            foreach (var item in m_OperateLines)
            {
                CycleLine(item, false);
            }
            m_OperateLines.Clear();

            ShowFailed(false);
            ShowGuidedPoint();
        }

        private void ShowFailed(bool show)
        {
            _imgfailed.gameObject.SetActive(show);
            if (show)
            {
            }
        }
        /// <summary>
        /// Parameter 0 is the touched point's index in m_Points; the bool at parameter 1 is checked
        /// only for a first touch. A first touch needs the guide finished, no points yet and that
        /// flag true; later touches need a drag in progress. Touching the current point again, or a
        /// point whose segment to the current point was already drawn, is ignored.
        /// </summary>
        private void OnTouchPoint(ClientEvent eve)
        {
            if (m_Touching == true || (OperatePointCount == 0 && (bool)eve.GetParams()[1] == true && m_Guided == true))
            {
                int touchPort = (int)eve.GetParams()[0];
                if (touchPort == m_CurPointIdx)
                {
                    return;
                }
                if (CheckLineRepeate(touchPort) == true)
                {
                    return;
                }
                m_EnterPoint = true;

                // The line is then snapped to the new point's center, and when there was a
                // previous point the pair is stored as a drawn segment.
                m_PrePointIdx = m_CurPointIdx;
                m_CurPointIdx = touchPort;

                m_PlayerOrder.Add(m_CurPointIdx + 1);
                // On a first touch m_CurLineRect is null, so SetLineRect creates the first operate
                // line at this point.
                SetLineRect(RectTransformUtility.WorldToScreenPoint(UIManager.Instance.UICamara, m_Points[m_CurPointIdx].transform.position));
                if (m_PrePointIdx != -1)
                {
                    RecordLinePortInfo();
                }
                // The first point glows from OnBeginDrag instead.
                if (OperatePointCount != 1)
                {
                    m_Points[m_CurPointIdx].ShowGlowFx();
                }
                if (m_PlayerOrder.Count > 1)
                {
                    int selectId = m_PlayerOrder.Count;
                    if (selectId > 12)
                    {
                        selectId = 12;
                    }

                }
            }
        }

        /// <summary>
        /// Lets OnDrag resume moving the line once the finger leaves a point.
        /// </summary>
        private void OnExitPoint(ClientEvent eve)
        {
            m_EnterPoint = false;
        }
        /// <summary>
        /// Guide lines are always new clones; operate lines are taken from the end of the pool
        /// before any cloning. In both cases the line is moved to m_Points[m_CurPointIdx], so that
        /// index must be valid when this runs.
        /// </summary>
        private RectTransform GenerateLine(bool isGuide)
        {
            RectTransform line = null;
            if (isGuide == true)
            {
                line = GameObject.Instantiate<RectTransform>(m_GuideLine, m_GuideLine.parent);
                m_GuideLines.Add(line);
            }
            else
            {
                if (m_OperateCycleLines.Count > 0)
                {
                    line = m_OperateCycleLines[m_OperateCycleLines.Count - 1];
                    m_OperateCycleLines.Remove(line);
                }
                else
                {
                    line = GameObject.Instantiate<RectTransform>(m_OperateLine, m_OperateLine.parent);
                }
                m_OperateLines.Add(line);
            }
            line.position = m_Points[m_CurPointIdx].transform.position;

            return line;
        }
        /// <summary>
        /// The width becomes the distance from the line's localPosition to the finger converted
        /// into UI space, and the height is fixed at 100. The rotation uses the same left-based
        /// angle as SetGuideLineRect.
        /// </summary>
        private void SetLineRect(Vector2 fingerPos)
        {
            if (m_CurLineRect == null)
            {
                m_CurLineRect = GenerateLine(false);
            }
            fingerPos = UIManager.Instance.ScreenToUIPoint(fingerPos);
            Vector2 startPos = m_CurLineRect.localPosition;
            float distance = Vector2.Distance(startPos, fingerPos);
            m_CurLineRect.sizeDelta = new Vector2(distance, 100);
            Vector3 angle = m_CurLineRect.localEulerAngles;

            Vector2 tempp = fingerPos - startPos;
            angle.z = Vector2.Angle(Vector2.left, tempp.normalized) * -Mathf.Sign(tempp.y);
            m_CurLineRect.localEulerAngles = angle;
        }
        /// <summary>
        /// Only operate lines are pooled, with width set to 0 so a reused line starts empty.
        /// Callers destroy guide lines instead.
        /// </summary>
        private void CycleLine(RectTransform rect, bool isGuide)
        {
            if (isGuide == false)
            {
                Vector2 rectSize = rect.sizeDelta;
                rectSize.x = 0;
                rect.sizeDelta = rectSize;
                m_OperateCycleLines.Add(rect);
            }
            else
            {

            }
        }
        /// <summary>
        /// A segment counts as a repeat when its two ends match a stored pair in either order. For
        /// example, after drawing from index 0 to 4 (stored as 4, 0), going from 4 back to 0 is
        /// refused.
        /// </summary>
        private bool CheckLineRepeate(int targetPort)
        {
            if (m_LinePortInfos.Count == 0)
            {
                return false;
            }
            LinePort data = m_LinePortInfos.Find(x =>
            {
                if ((x.port1 == targetPort && x.port2 == m_CurPointIdx) || (x.port2 == targetPort && x.port1 == m_CurPointIdx))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
            return data == null ? false : true;
        }

        /// <summary>
        /// Stored as (new point, previous point); CheckLineRepeate does not depend on that order.
        /// </summary>
        private void RecordLinePortInfo()
        {
            m_LinePortInfos.Add(new LinePort(m_CurPointIdx, m_PrePointIdx));
        }

        /// <summary>
        /// Undirected segment between two point indices.
        /// </summary>
        class LinePort
        {
            public int port1;
            public int port2;

            public LinePort(int p1, int p2)
            {
                port1 = p1;
                port2 = p2;
            }
        }
        #endregion
    }

}
