/*
 * Displays a tip message; on close it hides itself and can push a client event. Callers set the
 * text through SetTipContent, possibly before Start has found the text component, so each call
 * starts a coroutine that waits until the component exists. The overload with an event id also
 * stores the id and the save type, which OnCloseBtn passes to ClientEventManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{
    public class EditorTipPanel : UIBase
    {
        private Button close_btn;
        private Text _content;
        private bool m_issecond;
        private ESaveType m_SaveType;

        /// <summary>
        /// A value of -1 means no event is pushed on close.
        /// </summary>
        private int m_event_id = -1;
        void Start()
        {
            close_btn = transform.Find("Background/close").GetComponent<Button>();
            _content = transform.Find("Background/Text").GetComponent<Text>();
            close_btn.onClick.AddListener(OnCloseBtn);
        }

        public void SetTipContent(string tip_content,bool is_second)
        {
            StartCoroutine(ShowTip(tip_content,is_second));
        }

        public void SetTipContent(string tip_content, int event_id, ESaveType P_SaveType, bool is_second)
        {
            StartCoroutine(ShowTip(tip_content, event_id, P_SaveType, is_second));
        }

        private void OnCloseBtn()
        {
            // m_issecond, set by the last SetTipContent call, is passed on to HideUI.
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UITipPanel", false, m_issecond);
            if(m_event_id != -1)
            {
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(m_event_id, true, 0, m_SaveType);
            }
        }

        private IEnumerator ShowTip(string tip_conten,bool is_second)
        {
            // Waits one frame at a time until Start has assigned _content, so a call made right
            // after the panel is created still shows its text.
            while (_content == null)
            {
                yield return 0;
            }
            m_issecond = is_second;
            _content.text = tip_conten;
            yield return 0;
        }

        private IEnumerator ShowTip(string tip_conten, int event_id, ESaveType P_SaveType, bool is_second)
        {
            while (_content == null)
            {
                yield return 0;
            }
            m_issecond = is_second;
            _content.text = tip_conten;
            m_event_id = event_id;
            m_SaveType = P_SaveType;
            yield return 0;
        }
    }
}
