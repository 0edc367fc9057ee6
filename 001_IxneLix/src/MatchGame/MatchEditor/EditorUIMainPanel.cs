/*
 * Caches the editor's left operation panel and the tip transform from fixed child paths when the
 * main panel wakes.
 */
using UnityEngine;
using IxneLix.Common;

namespace MatchGame.MatchEditor
{
    public class EditorUIMainPanel : UIBase
    {
        /// <summary>
        /// Set only at runtime in Awake and not serialized.
        /// </summary>
        [System.NonSerialized]
        public EditorOpLeftPanel m_opleftPanel;
        public RectTransform m_tip_obj;

        void Awake()
        {
            m_opleftPanel = transform.Find("OperationPanel/LeftPanel").GetComponent<EditorOpLeftPanel>() as EditorOpLeftPanel;
            m_tip_obj = transform.Find("Tip").rectTransform();
        }
    }
}
