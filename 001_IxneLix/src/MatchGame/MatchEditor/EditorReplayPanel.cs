/*
 * Editor replay panel holding record buttons and name labels; its one action, OnClickClose, hides
 * the UIReplayPanel entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorReplayPanel : UIBase
    {
        public GameObject[] RecordBtns;
        public Text[] RecordNames;

        private void OnEnable()
        {
            
        }

        private void OnDisable()
        {
            
        }

        public void OnClickClose()
        {
            EditorUIMgr.GetInstance().HideUI("UIReplayPanel");
        }
    }
}
