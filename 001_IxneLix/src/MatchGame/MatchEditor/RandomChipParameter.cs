/*
 * Shows one row of a random-chip pattern in the editor and keeps its icons in step with the
 * EditorRandomChipManager singleton. SetChip builds one icon per chip id, with a weight label and
 * a pointer-down trigger. A right-click on an icon asks the manager to remove that chip from the
 * pattern, and the manager's OnRemoveChip event then hides and destroys the icon when the row
 * index matches. The row subscribes to that event in Start and drops it in OnDestroy. SetIndx
 * binds the row to pattern_index and shows it as an "RC_" label, and Init wires the delete button,
 * so m_del_btn must be assigned before Init runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
namespace MatchGame.MatchEditor
{
	//随机参数的每一行
    public class RandomChipParameter : MonoBehaviour 
    {
        /// <summary>
        /// Assigned by whoever creates the row, before Init adds the delete listener; NonSerialized
        /// keeps it out of Unity serialization.
        /// </summary>
        [NonSerialized]
        public Button m_del_btn;
        /// <summary>
        /// Identifies this row in every manager call, and lets OnRemoveChip ignore removals meant
        /// for other rows.
        /// </summary>
        [NonSerialized]
        public int pattern_index;
        [NonSerialized]
        public Font text_font;
        /// <summary>
        /// Holds one icon per chip id, so calling SetChip with an id already present makes
        /// Dictionary.Add throw.
        /// </summary>
        public Dictionary<uint, GameObject> chips = new Dictionary<uint, GameObject>();
        private Transform root;
		public bool canbeset;
		private Button random_btn;
		//新加的矩形trans
		private RectTransform m_RTrans;


		private uint _currentrightClik_id;
		private Text _groupIndx;
        void Start()
        {
			m_RTrans = this.transform.Find("pattern_chips").GetComponent<RectTransform>();
            root = this.transform.Find("pattern_chips");
            // The manager is a singleton, so every row receives every removal event; OnRemoveChip
            // filters them by index.
            SingletonBase<EditorRandomChipManager>.GetInstance().OnRemoveChip += OnRemoveChip;
            _groupIndx = this.transform.Find("select_toggle/Background/Label").GetComponent<Text>();

        }
		void OnDestroy()
        {
            SingletonBase<EditorRandomChipManager>.GetInstance().OnRemoveChip -= OnRemoveChip;
        }
        public void Init()
        {
            m_del_btn.onClick.AddListener(DeleteParameter);
        }

        void DeleteParameter()
        {
            SingletonBase<EditorRandomChipManager>.GetInstance().DeleteRandomChip(pattern_index);
        }

        /// <summary>
        /// The weight is only shown as label text; it is not stored in chips.
        /// </summary>
        public void SetChip(uint chip_id, int wight = 1)
        {                        
            GameObject new_chip_item = new GameObject(chip_id.ToString(), typeof(Image));
            new_chip_item.GetComponent<Image>().sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip_id);
            // SetChip can run before Start has cached root, so it looks the child up itself.
            if(root == null)
            {
                 root = this.transform.Find("pattern_chips");
            }
            new_chip_item.transform.SetParent(root);
            new_chip_item.transform.localScale = Vector3.one;
           


            Text weight_comp = new GameObject("weight", typeof(Text)).GetComponent<Text>();
			weight_comp.rectTransform.SetParent(new_chip_item.transform);



            weight_comp.font = text_font;
            weight_comp.text = wight.ToString();
            weight_comp.fontSize = 20;
            weight_comp.alignment = TextAnchor.LowerCenter;
            // Anchors stretched from zero to one with a zero sizeDelta make the label fill the
            // icon, and LowerCenter puts the number at the bottom.
            weight_comp.transform.position = Vector3.zero;
            weight_comp.rectTransform.anchorMin = Vector2.zero;
            weight_comp.rectTransform.anchorMax = Vector2.one;
            weight_comp.rectTransform.localScale = Vector3.one;
            weight_comp.rectTransform.sizeDelta = Vector2.zero;
            weight_comp.gameObject.SetActive(true);
            // Clicks then land on the icon Image, which carries the EventTrigger, rather than on
            // the label.
            weight_comp.raycastTarget = false;

            EventTrigger et = new_chip_item.gameObject.AddComponent<EventTrigger>();
			EventTrigger.Entry onPointDown = new EventTrigger.Entry();

			onPointDown.eventID = EventTriggerType.PointerDown;
			onPointDown.callback = new EventTrigger.TriggerEvent();
			// The lambda captures chip_id, so each icon reports its own chip.
			onPointDown.callback.AddListener((evt) =>
			{
				PointerEventData eventData = evt as PointerEventData;
				HandleMouse(eventData.button, chip_id);
			});
			et.triggers.Add(onPointDown);

            chips.Add(chip_id, new_chip_item);

        }



		void LateUpdate()
		{
			//拿运行时的高，来重新的设置父物体的高，先这样试试
			StartCoroutine("UpdateLayout");
		}
		/// <summary>
		/// Forces a layout rebuild and waits for the end of the frame, then repeats while the rect
		/// width is still zero.
		/// </summary>
		IEnumerator UpdateLayout()
		{
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_RTrans);
			yield return new WaitForEndOfFrame();
			Vector3 vecScale = m_RTrans.localScale;
			float width = m_RTrans.rect.width;
			float height = m_RTrans.rect.height;
			while (m_RTrans.rect.width == 0)
			{
				UnityEngine.Debug.Log(m_RTrans.rect.width);
				LayoutRebuilder.ForceRebuildLayoutImmediate(m_RTrans);
				yield return new WaitForEndOfFrame();
			}

		}


		/// <summary>
		/// Only the right button acts; the icon is removed later, when the manager raises
		/// OnRemoveChip.
		/// </summary>
		private void HandleMouse(eEditorSimulateMouseButton button,uint chip_id)
        {
            if (button == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorRandomChipManager>.GetInstance().RemoveRandomChip(pattern_index, chip_id);
            }
        }

        /// <summary>
        /// Switches raycastTarget on every icon, so only a selected row's icons receive
        /// pointer-down clicks.
        /// </summary>
        public void Selected(bool is_seleced)
        {
            foreach (var item in chips)
            {
                item.Value.GetComponent<Image>().raycastTarget = is_seleced;
            }
        }

        /// <summary>
        /// If the id is unknown, nothing happens; otherwise the icon is hidden at once and
        /// destroyed after one second.
        /// </summary>
        public void OnRemoveChip(int index, uint chip_id)
        {
            if (index != pattern_index)
            {
                return;
            }

            GameObject target_obj = null;

            if (chips.ContainsKey(chip_id))
            {
                target_obj = chips[chip_id];
                chips.Remove(chip_id);
            }

            if (target_obj != null)
            {
                target_obj.SetActive(false);
                GameObject.DestroyObject(target_obj, 1);
            }
        }

        public void SetIndx(int P_index)
        {
            pattern_index = P_index;
            // For example, index 3 gives the label "RC_3".
            string index = "RC_" + pattern_index;
            StartCoroutine(SetIndexText(index));
        }

        /// <summary>
        /// Waits one frame at a time until Start has found the label, so SetIndx may be called
        /// before Start.
        /// </summary>
        IEnumerator SetIndexText(string group_index)
        {
            while (_groupIndx == null)
            {
                yield return 0;
            }
            _groupIndx.text = group_index;
        }
    }

}
