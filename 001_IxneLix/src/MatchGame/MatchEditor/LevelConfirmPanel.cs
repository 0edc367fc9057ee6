/*
 * Confirmation panel that EditorUIMgr shows and hides under the name "UIConfirmPanel". OK sets
 * IsOk before hiding and Cancel only hides, so callers check IsOk once the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// 确认操作界面
    /// </summary>
    public class LevelConfirmPanel : UIBase
    {
        public Text DescText;
        public Button OkButton;
        public Button CancelButton;

        /// <summary>
        /// Unity does not save this field, so it starts from its initializer.
        /// </summary>
        [System.NonSerialized]
        public bool IsOk = false;

        void Start()
        {
            OkButton.onClick.AddListener(OnOkClick);
            CancelButton.onClick.AddListener(OnCancelClick);
        }

        void OnCancelClick()
        {
            Hide();
        }
        void OnOkClick()
        {
            IsOk = true;
            Hide();
        }

        /// <summary>
        /// The "as" cast yields null if the UI under that name is not a LevelConfirmPanel.
        /// </summary>
        public static LevelConfirmPanel Show()
        {
            return SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIConfirmPanel") as LevelConfirmPanel;
        }

        public static void Hide()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIConfirmPanel", false, false);
        }
    }
}
