/*
 * Confirm dialog for starting a new level. Start finds the enter and cancel buttons under
 * Background and wires them. Confirming logs statistics event 1003, has the level data manager
 * create a level, then hides the panel.
 */
using DisplayResolution;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class CreatNewLevelPanel : UIBase
    {

        private Button m_agree_btn;
        private Button m_cancel_btn;

        // Use this for initialization
        void Start ()
        {
            m_agree_btn = transform.Find("Background/enter").GetComponent<Button>();
            m_cancel_btn = transform.Find("Background/cancel").GetComponent<Button>();

            m_agree_btn.onClick.AddListener(OnSureBtn);
            m_cancel_btn.onClick.AddListener(OnCancelBtn);
        }
        void OnSureBtn()
        {

            // 统计：点击新建关卡的确认按钮
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(1003);

            SingletonBase<EditorLevelDataMgr>.GetInstance().CreatNewLevel();
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UINewLevelPanel");
        }

        void OnCancelBtn()
        {
            // Cancel leaves level data untouched and only closes the dialog.
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UINewLevelPanel");
        }
    }
}
