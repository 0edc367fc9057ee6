/*
 * The level list's multiple-selection panel (its "multi" button opens it). The batch operations on
 * server levels belong to the level server; here it only closes.
 */
using IxneLix.Common.Utility;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class UIMultipleSelectPanel : UIBase
    {
        void Awake()
        {
            transform.Find("bg/closeBtn").GetComponent<Button>().onClick.AddListener(() => SingletonBase<EditorUIMgr>.GetInstance().HideUI(name));
        }
    }
}
