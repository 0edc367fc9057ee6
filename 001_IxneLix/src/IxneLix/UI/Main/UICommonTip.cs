/*
 * The common tip panel (EUIIDs.UICommonTip): a line of text shown over the current screen, here an
 * error or notice such as the end of a replay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI.Main
{
    public class UICommonTip : UIBase
    {
        public Text TipText;

        public static void ShowError(string message)
        {
            Debug.LogWarning(message);
            UIManager.Instance.OpenUIWithCB((int)EUIIDs.UICommonTip, () =>
            {
                UICommonTip ui = UIManager.Instance.FindOpenUI<UICommonTip>(EUIIDs.UICommonTip);
                if (ui != null && ui.TipText != null)
                {
                    ui.TipText.text = message;
                }
            });
        }
    }
}
