/*
 * A logout dialog that shows the current username and role from LevelManager. OK only hides it.
 * Logout ends the session, hides the list, detail and logout panels, and clears LevelManager's
 * has_open_panel flag.
 */
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class LevelLogoutPanel : UIBase
    {

        private Text UsernameText;
        private Text PermissionText;
        private Button LogoutButton;
        private Button OkButton;

        private void Awake()
        {
            UsernameText = transform.Find("BG/username").GetComponent<Text>();
            PermissionText = transform.Find("BG/permission").GetComponent<Text>();
            LogoutButton = transform.Find("BG/logoutBtn").GetComponent<Button>();
            OkButton = transform.Find("BG/okBtn").GetComponent<Button>();
        }

        void Start()
        {
            OkButton.onClick.AddListener(OnOkClick);
            LogoutButton.onClick.AddListener(OnLogoutClick);

            // Read once in Start, so the shown name and role do not change while this panel
            // instance stays alive.
            UsernameText.text = MonoBehaviourSingle<LevelManager>.GetInstance().GetUsername();
            PermissionText.text = MonoBehaviourSingle<LevelManager>.GetInstance().GetUserRole();
        }

        private void OnOkClick()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name);
        }

        private void OnLogoutClick()
        {
            // The session is ended before the panels that depend on it are hidden.
            MonoBehaviourSingle<LevelManager>.GetInstance().Logout();
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("LevelListPanel");
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("LevelDetailPanel");
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name);

            MonoBehaviourSingle<LevelManager>.GetInstance().has_open_panel = false;
        }

    }
}
