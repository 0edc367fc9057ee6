/*
 * Shows a speech bubble over an NPC and keeps it there until a timer or an outside close ends it.
 * Show finds the character, writes localized text with the player name substituted into one of
 * three bubble layouts, and starts a coroutine that waits the given lifespan before calling
 * Complete. Each LateUpdate projects the character's position into UI-root space and shifts the
 * active bubble and its arrow to keep them inside the screen rect. Stop, the timer and the
 * AurorNodeCtrl.CloseBubble event (subscribed in Awake, removed in OnDestroy) all end through
 * FinishBubble, which fires onEnd once.
 */
namespace IxneLix.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using IxneLix;
    using IxneLix.AurorNode;
    using IxneLix.Common.ClientEvents;
    using IxneLix.Common.Game;
    using IxneLix.Localization;
    using IxneLix.SceneResLoad;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class UINpcBubble : UIBase
    {
        private UnityEngine.GameObject bubble;
        private UnityEngine.RectTransform bubbleRect_1;
        private UnityEngine.RectTransform bubbleRect_2;
        private UnityEngine.RectTransform bubbleRect_3;
        private UnityEngine.UI.Image _imgBubble1;
        private UnityEngine.UI.Image _imgBubble2;
        private UnityEngine.Transform _tranText2;
        private UnityEngine.UI.Image _imgBubble3;
        private UnityEngine.UI.Image _imgArrow;
        private UnityEngine.UI.LocalizationText _multitxtText1;
        public TMPro.TextMeshProUGUI _txtText2;
        private UnityEngine.UI.LocalizationText _multitxtText3;
        public bool autoClose;
        /// <summary>
        /// Baseline positions taken once in ManualInit; UpdateRect resets to them before measuring,
        /// so clamp offsets do not pile up frame after frame.
        /// </summary>
        private UnityEngine.Vector2 _BGAnchoredPosition;
        private UnityEngine.Vector2 _ArrorAnchoredPosition;
        /// <summary>
        /// Values 0, 1 and 2 select Bubble1, Bubble2 and Bubble3; any other value shows no bubble
        /// and UpdatePosition then skips clamping.
        /// </summary>
        private int bubbleType = 1;
        public UnityEngine.UI.VerticalLayoutGroup verticalLayout;
        private UITypewriterEffect _TypewriterEffect;
        private SceneResLoad.Character _Character;
        public System.Action onEnd;
        private bool isPlaying;
        private UnityEngine.RectTransform _RootTransform;
        /// <summary>
        /// Overwritten by the lifespan argument on every Show.
        /// </summary>
        public float DelayCompleteTime = 3f;
        public float OffsetX = 50;
        public float OffsetY = 50;
        public UnityEngine.Vector2 ArrowOffset = new Vector2(-20,0);
        /// <summary>
        /// In UpdateRect, x is the top margin and is also added to the arrow's horizontal shift; y
        /// is the bottom margin.
        /// </summary>
        public UnityEngine.Vector2 BubbleOffset = UnityEngine.Vector2.zero;
        private UnityEngine.Coroutine delayEnd;
        public float widthLimit = 500f;
        /// <summary>
        /// Only layout 0 compares its text length with this limit.
        /// </summary>
        public int characterLimit = 30;

        public bool IsPlaying
        {
            get
            {
                return this.isPlaying;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // AutoInit must run first, because ManualInit reads the components it finds.
            this.AutoInit();
            this.ManualInit();
            this.bubble = this.transform.GetChild(0).gameObject;
            IxneLix.AurorNode.AurorNodeCtrl.CloseBubble += (System.Action) this.CloseBubble;
        }

        public override void OnOpen()
        {
            base.OnOpen();
            WwiseInterface.PostEvent(AK.EVENTS.SE_BUBBLE);
        }

        public override void OnClose()
        {
            base.OnClose();
            this._TypewriterEffect.onEnd.RemoveAllListeners();
            if (this._TypewriterEffect.IsPlaying)
            {
                this._TypewriterEffect.Stop();
            }
        }

        private void OnSwitchScene(IxneLix.Common.ClientEvents.ClientEvent eve)
        {
            this.CloseWindow();
        }

        protected override void OnDestroy()
        {
            IxneLix.AurorNode.AurorNodeCtrl.CloseBubble -= (Action) this.CloseBubble;
            base.OnDestroy();
        }

        private void AutoInit()
        {
            this._imgBubble1 = this.transform.Find("AnchorPoint/Bubble1/Bubble1$").GetComponent<UnityEngine.UI.Image>();
            this._multitxtText1 = this.transform.Find("AnchorPoint/Bubble1/Bubble1$/text1$").GetComponent<UnityEngine.UI.LocalizationText>();
            this._imgArrow = this.transform.Find("AnchorPoint/Bubble1/arrow$").GetComponent<UnityEngine.UI.Image>();
            this._imgBubble2 = this.transform.Find("AnchorPoint/Bubble2/Bubble2$").GetComponent<UnityEngine.UI.Image>();
            this._tranText2 = this.transform.Find("AnchorPoint/Bubble2/Bubble2$/text2$").GetComponent<UnityEngine.Transform>();
            this._imgBubble3 = this.transform.Find("AnchorPoint/Bubble3/Bubble3$").GetComponent<UnityEngine.UI.Image>();
            this._multitxtText3 = this.transform.Find("AnchorPoint/Bubble3/Bubble3$/text3$").GetComponent<UnityEngine.UI.LocalizationText>();
        }

        private void ManualInit()
        {
            // The typewriter sits on the text1 object; OnClose uses it without a null check.
            this._TypewriterEffect = this._multitxtText1.GetComponent<UITypewriterEffect>();
            this._RootTransform = this.rectTransform();
            this.bubbleRect_1 = this._imgBubble1.rectTransform;
            this.bubbleRect_2 = this._imgBubble2.rectTransform;
            this.bubbleRect_3 = this._imgBubble3.rectTransform;
            this._BGAnchoredPosition = this.bubbleRect_1.anchoredPosition;
            this._ArrorAnchoredPosition = this._imgArrow.rectTransform.anchoredPosition;
        }

        public void Stop()
        {
            // Also cancels the delayEnd timer, so the bubble finishes now instead of after its
            // lifespan.
            this.StopAllCoroutines();
            this.FinishBubble();
        }

        private void FinishBubble()
        {
            // onEnd is cleared before it is invoked, so it runs at most once per Show, and a
            // handler that sets a new onEnd keeps it.
            this.isPlaying = false;
            if (this.onEnd != null)
            {
                System.Action action = this.onEnd;
                this.onEnd = null;
                action();
            }
        }

        private void Complete()
        {
            if (this.autoClose)
            {
                // The UI with id 10010 is closed here only when Show was called with autoClose
                // true.
                IxneLix.UI.UIManager.Instance.CloseUI(10010, null);
            }
            this.FinishBubble();
        }

        private IEnumerator OnTypewriterEffectEnd()
        {
            // Waits one frame, then the lifespan; with lifespan 3, Complete runs about 3 seconds
            // plus one frame after Show.
            yield return (object) null;
            yield return (object) new WaitForSeconds(this.DelayCompleteTime);
            this.Complete();
        }

        private void UpdatePosition()
        {
            if (this._Character == null)
            {
                return;
            }
            // Anchors 1.5 world units above the character's position.
            UnityEngine.Vector3 vector = this._Character.transform.position + new UnityEngine.Vector3(0f, 1.5f, 0f);
            UnityEngine.Vector3 vector2 = CameraMgr.GetInstance().Camera.WorldToScreenPoint(vector);
            UnityEngine.Vector2 vector3;
            // Converts the screen point into UIRoot's local space through the UI camera, so the
            // root can be placed there by anchored position.
            UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(IxneLix.UI.UIManager.Instance.UIRoot as UnityEngine.RectTransform, vector2, IxneLix.UI.UIManager.Instance.UICamara, out vector3);
            this._RootTransform.anchoredPosition3D = vector3 + new UnityEngine.Vector2(this.OffsetX, this.OffsetY);
            switch (this.bubbleType)
            {
                case 0:
                    this.UpdateRect(this.bubbleRect_1);
                    break;
                case 1:
                    this.UpdateRect(this.bubbleRect_2);
                    break;
                case 2:
                    this.UpdateRect(this.bubbleRect_3);
                    break;
            }
        }

        private void UpdateRect(UnityEngine.RectTransform rect)
        {
            // Resetting both to their baselines first makes the bounds below describe the
            // unshifted bubble.
            rect.anchoredPosition = this._BGAnchoredPosition;
            this._imgArrow.rectTransform.anchoredPosition = this._ArrorAnchoredPosition;
            UnityEngine.Bounds bounds = UnityEngine.RectTransformUtility.CalculateRelativeRectTransformBounds(UIManager.Instance.UIRoot, rect);
            var offset = UnityEngine.Vector2.zero;
            // Only one side is corrected per axis; if the bubble is wider than the screen, the
            // right edge wins. Example: bounds.max.x 1000 and xMax 960 give offset.x = -40.
            if (bounds.max.x > UIManager.Instance.ScreenRect.xMax)
            {
                offset.x = UIManager.Instance.ScreenRect.xMax - bounds.max.x;
            }
            else if (bounds.min.x < UIManager.Instance.ScreenRect.xMin)
            {
                offset.x = UIManager.Instance.ScreenRect.xMin - bounds.min.x;
            }
            // Example with BubbleOffset.x 0: yMax 540 and bounds.max.y 600 give offset.y = -60,
            // moving the bubble down.
            if (bounds.max.y > UIManager.Instance.ScreenRect.yMax - BubbleOffset.x)
            {
                offset.y = UIManager.Instance.ScreenRect.yMax - bounds.max.y - BubbleOffset.x;
            }
            else if (bounds.min.y < UIManager.Instance.ScreenRect.yMin + BubbleOffset.y)
            {
                offset.y = UIManager.Instance.ScreenRect.yMin - bounds.min.y + BubbleOffset.y;
            }
            rect.anchoredPosition = this._BGAnchoredPosition + offset;
            // The bubble itself does not get this x shift; only the arrow does.
            offset.x += this.BubbleOffset.x;
            this._imgArrow.rectTransform.anchoredPosition = this._ArrorAnchoredPosition + offset + this.ArrowOffset;
            // The arrow is mirrored around Y when its final x is left of its parent's anchor.
            this._imgArrow.rectTransform.localEulerAngles = this._imgArrow.rectTransform.anchoredPosition.x < 0 ? new UnityEngine.Vector3(0,180,0)  : Vector3.zero;
        }

        private void LateUpdate()
        {
            // LateUpdate runs after every Update, so the bubble follows where the character ended
            // up this frame.
            this.UpdatePosition();
        }

        private bool IsSpriteBubble(string content)
        {
            // A plain substring test for a TextMeshPro sprite tag.
            return content.Contains("<sprite");
        }

        /// <summary>
        /// Set this before Show, since Show reads bubbleType to pick which text to fill.
        /// </summary>
        public int BubbleType
        {
            get
            {
                return this.bubbleType;
            }
            set
            {
                this.bubbleType = value;
                // All three layout parents are hidden first, so at most one stays visible.
                this._imgBubble1.transform.parent.gameObject.SetActive(false);
                this._imgBubble2.transform.parent.gameObject.SetActive(false);
                this._imgBubble3.transform.parent.gameObject.SetActive(false);
                switch (this.bubbleType)
                {
                    case 0:
                        this._imgBubble1.transform.parent.gameObject.SetActive(true);
                        break;
                    case 1:
                        this._imgBubble2.transform.parent.gameObject.SetActive(true);
                        break;
                    case 2:
                        this._imgBubble3.transform.parent.gameObject.SetActive(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds each character's advance width from text1's font at text1's font size.
        /// </summary>
        private int CalculateLengthOfMessage(string message)
        {
            int result = 0;
            UnityEngine.Font font = this._multitxtText1.font;
            CharacterInfo characterInfo = new CharacterInfo();
            char[] array = message.ToCharArray();
            foreach (char c in array)
            {
                font.GetCharacterInfo(c, out characterInfo, this._multitxtText1.fontSize);

                result += characterInfo.advance;
            }
            return result;
        }

        public void Show(int npcId, string key, float lifespan,bool autoClose = false)
        {
            this.autoClose = autoClose;
            if (CharacterMgr.GetInstance().TryGetValue(npcId, out this._Character))
            {
                string msg = string.Empty;
                switch (this.bubbleType)
                {
                    case 0:
                        this._multitxtText1.SetKey(key);
                        this._multitxtText1.text = PlayerData.GetInstance().ReplacePlayerName(this._multitxtText1.text);
                        msg = this._multitxtText1.text;
                        // Both branches set the width to widthLimit; they differ only in whether
                        // the layout group controls child width. Example: a 45-character message
                        // is over 30, so the width stays at 500 and the text wraps.
                        if (msg.Length > this.characterLimit)
                        {
                            UnityEngine.Vector2 sizeDelta = this._multitxtText1.rectTransform.sizeDelta;
                            sizeDelta.x = widthLimit;
                            this._multitxtText1.rectTransform.sizeDelta = sizeDelta;
                            this.verticalLayout.childControlWidth = false;
                        }
                        else
                        {
                            UnityEngine.Vector2 sizeDelta = this._multitxtText1.rectTransform.sizeDelta;
                            sizeDelta.x = widthLimit;
                            this._multitxtText1.rectTransform.sizeDelta = sizeDelta;
                            this.verticalLayout.childControlWidth = true;
                        }
                        break;
                    case 1:
                        // Layout 1 reads the localization table directly and writes to the
                        // TextMeshPro text rather than through SetKey.
                        msg = SingletonBase<LocalizationMgr>.GetInstance().GetTextData(key).text;
                        this._txtText2.text = PlayerData.GetInstance().ReplacePlayerName(msg);
                        break;
                    case 2:
                        this._multitxtText3.SetKey(key);
                        msg = PlayerData.GetInstance().ReplacePlayerName(this._multitxtText3.text);
                        this._multitxtText3.text = msg;
                        break;
                }
                this.isPlaying = true;
                this.DelayCompleteTime = lifespan;
                // A Show during a running bubble cancels the old countdown, so it cannot end the
                // new bubble early.
                if (this.delayEnd != null)
                {
                    this.StopCoroutine(this.delayEnd);
                }
                // Empty text completes at once, running onEnd and closing when autoClose is set,
                // yet the bubble is still positioned.
                if (string.IsNullOrEmpty(msg))
                {
                    this.Complete();
                    this.UpdatePosition();
                    return;
                }
                this.delayEnd = this.StartCoroutine((IEnumerator) this.OnTypewriterEffectEnd());
                this.UpdatePosition();
            }
            else
            {
                // Logs the NPC id and the current roadmap id; isPlaying and the timer stay as they
                // were.
                string error = string.Format("Npc {0} 地图 {1} 查找不到", npcId, SingletonBase<AurorNodeMgr>.GetInstance().GetCurrentRoadmapID());
                UnityEngine.Debug.LogError(error);
            }
        }

        private void CloseBubble()
        {
            // Coroutines are only stopped while a bubble is playing.
            if (this.IsPlaying)
            {
                this.StopAllCoroutines();
            }
            // Closes UI 10010 whatever autoClose is, then runs onEnd through FinishBubble.
            IxneLix.UI.UIManager.Instance.CloseUI(10010, null);
            this.isPlaying = false;
            this.FinishBubble();
        }
    }
}
