/*
 * Maps each editor panel name to the canvas layer it is shown on. The table is built once when the
 * singleton is constructed and stored in the public UILayerInfo dictionary.
 */
using UnityEngine;
using IxneLix.Common.Utility;
using IxneLix.Common;
using System.Collections.Generic;

namespace MatchGame.MatchEditor
{
    public class EditorGUIConfig : SingletonBase<EditorGUIConfig>
    {
        /// <summary>
        /// Keys must match panel names exactly, because dictionary lookups are case-sensitive.
        /// </summary>
        public Dictionary<string, GUIShowLayer> UILayerInfo;

        public EditorGUIConfig()
        {
            Dictionary<string, GUIShowLayer> UIList = new Dictionary<string, GUIShowLayer>();
            // Add throws on a duplicate key, so listing a panel name twice fails when the
            // singleton is constructed.
            UIList.Add("EditorMainPanel", GUIShowLayer.Canvas0);
            UIList.Add("LevelListPanel", GUIShowLayer.Canvas2);
            UIList.Add("LevelDetailPanel", GUIShowLayer.Canvas2);
            UIList.Add("LevelSearchPanel", GUIShowLayer.Canvas2);
            // The mask panel sits on Canvas1, between the main panel on Canvas0 and the popups on
            // Canvas2.
            UIList.Add("Editor_Mask_Panel", GUIShowLayer.Canvas1);
            UIList.Add("UITipPanel", GUIShowLayer.Canvas2);
            UIList.Add("UILoginPanel", GUIShowLayer.Canvas2);
            UIList.Add("UILogoutPanel", GUIShowLayer.Canvas2);
            UIList.Add("UIConfirmPanel", GUIShowLayer.Canvas2);
            UIList.Add("UISelectFolderPanel", GUIShowLayer.Canvas2);
            UIList.Add("Editor_WaitPanel", GUIShowLayer.Canvas2);
            UIList.Add("UIEditorBIPanel", GUIShowLayer.Canvas2);
            UIList.Add("UIMultipleSelectPanel", GUIShowLayer.Canvas2);
            UIList.Add("UIRandomSeedPanel", GUIShowLayer.Canvas2);
            UIList.Add("EditorStatisticsPanel", GUIShowLayer.Canvas2);
            UIList.Add("UILevelnforPanel", GUIShowLayer.Canvas2);
            UILayerInfo = UIList;
        }
    }
}
