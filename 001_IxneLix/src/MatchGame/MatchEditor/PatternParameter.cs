/*
 * UI entry for one weight pattern group in the birth point editor, identified by pattern_index. It
 * shows an icon for each added chip, keeps the icons per chip id in chips, and keeps a weight
 * label for each weight-type chip in chip_weight. It listens to EditorBrithPointMgr: OnRemoveChip
 * is subscribed in Start and OnWeightChaege in Init, and both are dropped in OnDestroy.
 * Right-clicking an icon asks the manager to remove that chip, and OnRemoveChip removes an icon
 * only when the event's index matches this entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

///权重选项类，权重参数的容器，每一个权重参数对应一个权重点集合
namespace MatchGame.MatchEditor
{
    public class PatternParameter : MonoBehaviour
    {
        [NonSerialized] public Button m_del_btn;
        /// <summary>
        /// Chip id to its icons, one per time the id was added; removal takes the most recently
        /// added icon.
        /// </summary>
        public Dictionary<uint, List<GameObject>> chips = new Dictionary<uint, List<GameObject>>();
        /// <summary>
        /// Chip id to its weight label; only weight-type chips get one.
        /// </summary>
        public Dictionary<uint, Text> chip_weight = new Dictionary<uint, Text>();
        [NonSerialized] public int pattern_index;
        [NonSerialized] public Font text_font;

        private Transform root;
        public bool canbeset;
        private Button random_btn;
        private RectTransform m_RTrans;
        private uint _currentrightClik_id;

        private Text _groupIndx;
        private Toggle m_specialToggle;

        /// <summary>
        /// Reads pattern_index for the special toggle, so SetIndx must run before Start. The set
        /// button is shown and wired only when the current brush is the weight type.
        /// </summary>
        private void Start()
        {
            m_RTrans = transform.Find("pattern_chips").GetComponent<RectTransform>();
            root = transform.Find("pattern_chips");
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip += OnRemoveChip;
            _groupIndx = transform.Find("select_toggle/Background/Label").GetComponent<Text>();

            random_btn = transform.Find("set_btn").GetComponent<Button>();
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType ==
                EChipType.CT_BirthPointWeight)
            {
                random_btn.gameObject.SetActive(true);

                random_btn.onClick.AddListener(ShowWeightSet);
            }
            else
            {
                random_btn.gameObject.SetActive(false);
            }

            m_specialToggle = transform.Find("special_toggle").GetComponent<Toggle>();
            m_specialToggle.isOn =
                SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup[pattern_index].special;
            // Writes the toggle state back to the manager's group at this index.
            m_specialToggle.onValueChanged.AddListener((bool isOn) =>
            {
                SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup[pattern_index].special = isOn;
            });
        }

        void OnDestroy()
        {
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip -= OnRemoveChip;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnWeightChaege -= ChanegeWeight;
        }

        /// <summary>
        /// Requires m_del_btn to be assigned beforehand; also subscribes to weight changes.
        /// </summary>
        public void Init()
        {
            m_del_btn.onClick.AddListener(DeleteParameter);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnWeightChaege += ChanegeWeight;
        }

        void DeleteParameter()
        {
            SingletonBase<EditorBrithPointMgr>.GetInstance().DeleteWeightPoint(pattern_index);
        }

        public void RefreshWeight(uint chip_id, int wight)
        {
            if (chip_weight.ContainsKey(chip_id))
            {
                chip_weight[chip_id].text = wight.ToString();
            }
        }

        /// <summary>
        /// Adds an icon under pattern_chips; weight chips also get a stretched weight label, 100 by
        /// default. Dictionary.Add throws if this id already has a label in chip_weight.
        /// </summary>
        public void SetChip(uint chip_id, int wight=100)
        {
            GameObject chip = new GameObject(chip_id.ToString(), typeof(Image));

            chip.GetComponent<Image>().sprite =
                SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip_id);
            if (root == null)
            {
                root = transform.Find("pattern_chips");
            }
            chip.transform.SetParent(root);
            chip.transform.localScale = Vector3.one;

            PBChip in_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(chip_id);
            if (in_chip.chip_type == EChipType.CT_BirthPointWeight)
            {
                Text m_wight = new GameObject("weight", typeof(Text)).GetComponent<Text>();
                m_wight.rectTransform.SetParent(chip.transform);
                m_wight.font = text_font;
                m_wight.fontSize = 20;
                m_wight.text = wight.ToString();
                m_wight.alignment = TextAnchor.LowerCenter;
                m_wight.transform.position = Vector3.zero;
                m_wight.rectTransform.anchorMin = Vector2.zero;
                m_wight.rectTransform.anchorMax = Vector2.one;
                m_wight.raycastTarget = false;
                m_wight.rectTransform.localScale = Vector3.one;
                m_wight.rectTransform.sizeDelta = Vector2.zero;
                m_wight.gameObject.SetActive(true);
                chip_weight.Add(chip_id, m_wight);
            }

            ////给权重点添加事件，右键删除
            EventTrigger trigger = chip.gameObject.AddComponent<EventTrigger>();
            // Pointer-down on the icon forwards the button and chip id to HandleMouse, so a right
            // click removes this chip from the group.
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener(
                evt =>
                {
                    PointerEventData pointerData = evt as PointerEventData;
                    HandleMouse(pointerData.button, chip_id);
                } );
            trigger.triggers.Add(entry);

            if (chips.ContainsKey(chip_id))
            {
                chips[chip_id].Add(chip);
            }
            else
            {
                chips[chip_id] = new List<GameObject>();
                chips[chip_id].Add(chip);
            }
        }

        /// <summary>
        /// Starts the layout coroutine every frame.
        /// </summary>
        private void LateUpdate()
        {
            StartCoroutine("UpdateLayout");
        }
        /// <summary>
        /// Forces a layout rebuild, then after the end of the frame keeps rebuilding once per frame
        /// until the chip container has a non-zero width.
        /// </summary>
        private IEnumerator UpdateLayout()
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_RTrans);
            yield return new WaitForEndOfFrame();
            var vecScale = m_RTrans.localScale;
            float width = (m_RTrans.rect.width);
            float height = (m_RTrans.rect.height);
            while (m_RTrans.rect.width == 0)
            {
                Debug.Log(m_RTrans.rect.width);
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_RTrans);
                yield return new WaitForEndOfFrame();
            }
        }
        void HandleMouse(eEditorSimulateMouseButton button, uint chip_id)
        {
            if (button == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorBrithPointMgr>.GetInstance().RemoveChip(pattern_index, chip_id);
            }
        }

        /// <summary>
        /// Enables raycasts on the icons only while this group is selected, so clicks reach only
        /// the selected group's chips.
        /// </summary>
        public void Selected(bool is_seleced)
        {
            foreach (var chips_list in chips.Values)
            {
                for (int i = 0; i < chips_list.Count; i++)
                {
                    chips_list[i].GetComponent<Image>().raycastTarget = is_seleced;
                }
            }
        }

        /// <summary>
        /// Ignores events for other groups. Removes the newest icon for the id and its weight
        /// entry, hides that icon at once, and destroys it after one second.
        /// </summary>
        public void OnRemoveChip(int index, uint chip_id)
        {
            if (index != pattern_index)
            {
                return;
            }

            GameObject tobeRemove = null;
            if (chips.ContainsKey(chip_id))
            {
                tobeRemove = chips[chip_id][chips[chip_id].Count - 1];
                chips[chip_id].Remove(tobeRemove);
            }

            if (chip_weight.ContainsKey(chip_id))
            {
                chip_weight.Remove(chip_id);
            }

            if (tobeRemove != null)
            {
                tobeRemove.SetActive(false);
                DestroyObject(tobeRemove, 1);
            }
        }

        void ChanegeWeight(uint chip_id, int weight)
        {
            if (chip_weight.ContainsKey(chip_id))
            {
                chip_weight[chip_id].text = weight.ToString();
            }
        }

        /// <summary>
        /// Opens UIChanceSetting only when canbeset is true and the level's weight group at
        /// pattern_index has at least one chip; otherwise a tip is shown.
        /// </summary>
        private void ShowWeightSet()
        {
            if (chips.Count < 0 && (object) chips == null)
            {
                return;
            }
            if (!canbeset)
            {
                return;
            }

            if (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[pattern_index] == null ||
                SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[pattern_index].chips.Count <
                1)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("not have chips", true);
                return;
            }

            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIChanceSetting");
        }

        /// <summary>
        /// The label reads P_ followed by the index, for example P_2; the coroutine waits until
        /// Start has found the label.
        /// </summary>
        public void SetIndx(int P_index)
        {
            pattern_index = P_index;
            string groupIndexStr = string.Format("{0}{1}", "P_", pattern_index);
            StartCoroutine(SetIndexText(groupIndexStr));
        }

        /// <summary>
        /// Yields each frame until _groupIndx is set, then writes the text.
        /// </summary>
        IEnumerator SetIndexText(string group_index)
        {
            while (_groupIndx == null)
            {
                yield return 0; ;
            };
            _groupIndx.text = group_index;
        }
    }
}
