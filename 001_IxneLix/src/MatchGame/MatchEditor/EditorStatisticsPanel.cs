/*
 * Shows a count for each chip the editor can place, taken from EventCount. Start wires the close
 * button, finds the template item and calls ShowInfo. ShowInfo clones the template once for each
 * chip that has a positive count and is not one of the excluded structural types. The clones are
 * kept in ins_Templates so that Clear can destroy them when the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using System.Collections.Generic;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorStatisticsPanel : UIBase
    {
        private Button close_btn;
        private Transform chip_icon;
        private List<GameObject> ins_Templates;
        void Start()
        {
            close_btn = transform.Find("bg/title/close_btn").GetComponent<Button>();
            close_btn.onClick.AddListener(() =>
            {
                Clear();
                SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name, false);
            });
            chip_icon = transform.Find("bg/content/chip_template");
            ShowInfo();
        }

        void ShowInfo()
        {
            PBEditorConfig chip_white_list = SingletonBase<EditorChipResourceMgr>.GetInstance().m_chip_editordefin;
            // Iterates the editor chip list from EditorChipResourceMgr, so a chip outside that
            // list never appears even if it has a count.
            foreach (var item in chip_white_list.chips)
            {
                int count = SingletonBase<EventCount>.GetInstance().GetCountByChipID(item.chip_id);
                if (count > 0)
                {
                    PBChip sendbasechip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(item.chip_id);
                    if (sendbasechip != null)
                    {
                        // Backgrounds, collection entries, the three birth point types and portals
                        // are skipped, so they get no entry even with a positive count.
                        if (sendbasechip.chip_type == EChipType.CT_Background
                            || sendbasechip.chip_type == EChipType.CT_CollectionEntry
                            || sendbasechip.chip_type == EChipType.CT_BirthPoint
                            || sendbasechip.chip_type == EChipType.CT_BirthPointLoop
                            || sendbasechip.chip_type == EChipType.CT_BirthPointWeight
                            || sendbasechip.chip_type == EChipType.CT_Portal)
                        {
                            continue;
                        }
                        // Clones are placed under the template's parent so they sit beside it. The
                        // template itself is never added to the list, so it survives Clear.
                        GameObject go = (GameObject)Instantiate(chip_icon.gameObject, chip_icon.transform.parent);
                        go.SetActive(true);
                        Image icon = go.GetComponent<Image>();
                        Text num = go.transform.Find("Text").GetComponent<Text>();
                        icon.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(item.chip_id);
                        num.text = count.ToString();
                        if (ins_Templates == null)
                        {
                            ins_Templates = new List<GameObject>();
                        }
                        ins_Templates.Add(go);
                    }
                }
            }
        }

        void Clear()
        {
            if (ins_Templates == null)
                return;
            // Walks backwards so that each RemoveAt leaves the indices still to visit unchanged.
            // The list is set to null afterwards, so a second Clear returns at once.
            for (int i = ins_Templates.Count - 1; i >= 0; i--)
            {
                GameObject go = ins_Templates[i];
                ins_Templates.RemoveAt(i);
                DestroyImmediate(go);
            }
            ins_Templates = null;
        }
    }
}
