/*
 * A login dialog. Awake looks up its inputs and buttons by path, and Start wires them. Both the OK
 * and guest buttons log in through LevelManager and, on success, open LevelListPanel and hide this
 * panel. Cancel only hides it.
 */
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class LevelLoginPanel : UIBase
    {
        private InputField UsernameInput;
        private InputField PasswordInput;
        private Button OkButton;
        private Button CancelButton;
        private Button GuestButton;
        /// <summary>
        /// The lookups run in Awake so every field is assigned before Start adds the click
        /// listeners.
        /// </summary>
        private void Awake()
        {
            UsernameInput = transform.Find("bg/username").GetComponent<InputField>();
            PasswordInput = transform.Find("bg/password").GetComponent<InputField>();
            OkButton = transform.Find("bg/okBtn").GetComponent<Button>();
            CancelButton = transform.Find("bg/cancelBtn").GetComponent<Button>();
            GuestButton = transform.Find("bg/guestBtn").GetComponent<Button>();
        }

        private void Start()
        {

            OkButton.onClick.AddListener(OnOkClick);
            CancelButton.onClick.AddListener(OnCancelClick);
            GuestButton.onClick.AddListener(OnGuestClick);
           
        }

        private void OnOkClick()
        {
            // The result arrives through the callback. On failure the panel stays open with its
            // inputs unchanged, so the user can try again.
            MonoBehaviourSingle<LevelManager>.GetInstance().Login(UsernameInput.text, PasswordInput.text, (ok) =>
            {
                if (ok)
                {
                    SingletonBase<EditorUIMgr>.GetInstance().ShowUI("LevelListPanel");
                    SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name);
                }
            });
        }

        private void OnGuestClick()
        {
            // Logs in with a fixed guest account instead of the typed username and password.
            MonoBehaviourSingle<LevelManager>.GetInstance().Login("guest", "123", (ok) =>
            {
                if (ok)
                {
                    SingletonBase<EditorUIMgr>.GetInstance().ShowUI("LevelListPanel");
                    SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name);
                }
            });
        }

        private void OnCancelClick()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name);
        }
    }
}
