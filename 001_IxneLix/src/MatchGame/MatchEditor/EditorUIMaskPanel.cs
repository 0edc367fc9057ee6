/*
 * Shows the overlay that matches the editor state: nothing in normal, the locked view in unlock,
 * and the cell chooser in choose_cell. Awake applies the current state and subscribes to the
 * state-change event, which reapplies it. OnDestroy removes that subscription. A click resets the
 * editor to normal and fires the same event, so this panel then hides both overlays.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorUIMaskPanel : UIBase
    {

        private Transform choose_root;
        private Transform lock_root;
        void Awake()
        {
            choose_root = transform.Find("choose_cell");
            lock_root = transform.Find("locked");
            // Any other state leaves both overlays as the prefab set them.
            switch (SingletonBase<EditorStateMgr>.GetInstance().GetCurrentStateType())
            {
                case EditorStateType.normal: choose_root.gameObject.SetActive(false); lock_root.gameObject.SetActive(false); break;
                case EditorStateType.unlock: choose_root.gameObject.SetActive(false); lock_root.gameObject.SetActive(true); break;
                case EditorStateType.choose_cell: choose_root.gameObject.SetActive(true); lock_root.gameObject.SetActive(false); break;
                default: break;
            }
            // This registration is paired with the removal in OnDestroy, so a destroyed panel
            // stops receiving state changes.
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent(ClientEventType.EDITOR_TOPNAV_BUTTONS_STATE_CHANGE, OnEditorStateChanged);
        }

        void Start()
        {
        }

        /// <summary>
        /// Reads the state from EditorStateMgr rather than from the event data and applies the same
        /// mapping as Awake.
        /// </summary>
        void OnEditorStateChanged(ClientEvent eve)
        {
            EditorStateType _type = SingletonBase<EditorStateMgr>.GetInstance().GetCurrentStateType();
            int siblingIndex=this.transform.parent.childCount-2;
            switch (_type)
            {
                case EditorStateType.normal: choose_root.gameObject.SetActive(false); lock_root.gameObject.SetActive(false); break;
                case EditorStateType.unlock: choose_root.gameObject.SetActive(false); lock_root.gameObject.SetActive(true); break;
                case EditorStateType.choose_cell: choose_root.gameObject.SetActive(true); lock_root.gameObject.SetActive(false); break;
                default: break;
            }
        }
        /// <summary>
        /// Sets the state before pushing the event, so listeners, including this panel, read normal
        /// when they handle it.
        /// </summary>
        public void OnCliCK()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowTip("current level mask be lock", true);
            SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.normal);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(ClientEventType.EDITOR_TOPNAV_BUTTONS_STATE_CHANGE, true, 0f, new object[0]);
        }

        void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent(ClientEventType.EDITOR_TOPNAV_BUTTONS_STATE_CHANGE, OnEditorStateChanged, true);
        }
    }

}
