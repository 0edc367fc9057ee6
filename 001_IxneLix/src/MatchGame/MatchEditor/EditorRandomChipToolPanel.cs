/*
 * Shows a scrollable menu of birth-pattern entries while the init-random or init-group brush is
 * active, and outlines the selected entry. It listens to brush changes and to
 * EditorRandomChipManager's create, delete and selection events. Entries are kept in m_chip_menu
 * by position, so a list index matches the manager's pattern index. Each entry is an Image with a
 * PointerDown trigger and an "index" Text child. A left click reports the entry's position back to
 * the manager, and OnGUI draws a white quad around _currentSelect.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorRandomChipToolPanel : MonoBehaviour
    {
        public Font _font;
        
        private Transform _menu_root;

        private GameObject _currentSelect;

        /// <summary>
        /// Brush type whose patterns the menu shows. Set on brush change and used to ignore
        /// deletions for other types.
        /// </summary>
        private EChipType _currentBrithPointType;

        private List<Image> m_chip_menu = new List<Image>();

        void Start()
        {
            EditorBrush.OnBrushChange += OnBrushChange;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnCreatRandomChip += AddRandomChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip += DeleteChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnSelectChanege += OnSelectChanege;
            _menu_root = transform.Find("Viewport/Content");
        }
        void OnDestroy()
        {
            EditorBrush.OnBrushChange -= OnBrushChange;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnCreatRandomChip -= AddRandomChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip -= DeleteChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnSelectChanege -= OnSelectChanege;
        }

        /// <summary>
        /// Removes the entry at the given position, then relabels the rest so labels stay 0..n-1.
        /// Deleting entry 1 of labels 0,1,2 leaves labels 0,1.
        /// </summary>
        private void DeleteChipMenu(int index, EChipType type)
        {
            if (type != _currentBrithPointType) return;
            if (m_chip_menu.Count < 1) return;
            if (m_chip_menu.Count > 0)
            {
                DestroyImmediate(m_chip_menu[index].gameObject);
                m_chip_menu.RemoveAt(index);
            }

            for (int i = 0; i < m_chip_menu.Count; i++)
            {
                 m_chip_menu[i].transform.Find("index").GetComponent<Text>().text = i.ToString();
            }
        }

        /// <summary>
        /// The label comes from the manager's m_selectgroup count minus one, so the manager must
        /// already hold the new pattern: a count of 3 labels the entry 2. The new entry becomes the
        /// outlined selection.
        /// </summary>
        private void AddRandomChipMenu(PBBirthPattern point, bool iscreate)
        {
            if (SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup == null)
            {
                return;
            }
            int index = SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup.Count - 1;
            Image chip_menu = new GameObject(string.Format("{0}{1}", _currentBrithPointType, index.ToString()), typeof(Image)).GetComponent<Image>();
            m_chip_menu.Add(chip_menu);
            chip_menu.gameObject.SetActive(true);
            chip_menu.transform.SetParent(_menu_root);
            // After SetParent, position is zeroed and scale set to one so the entry sits in the
            // content layout at its natural size.
            chip_menu.transform.position = Vector3.zero;
            chip_menu.transform.localScale = Vector3.one;
            Sprite t_sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(_currentBrithPointType);
            chip_menu.sprite = t_sprite;
            
            EventTrigger mTrigger = chip_menu.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry mEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown, callback = new EventTrigger.TriggerEvent() };
            // The closure captures this entry's Image, so a click resolves to its current position
            // in m_chip_menu when handled.
            mEntry.callback.AddListener(delegate (BaseEventData evt)
            {
                PointerEventData pointerEvent = evt as PointerEventData;
                MouseEvent(pointerEvent.button, chip_menu);
            });
            mTrigger.triggers.Add(mEntry);
            
            Text text = new GameObject("index", typeof(Text)).GetComponent<Text>();
            text.transform.SetParent(chip_menu.transform);
            text.transform.position = Vector3.zero;
            text.transform.localScale = Vector3.one;
            text.font = _font;
            text.alignment = TextAnchor.MiddleCenter;
            text.fontSize = 25;
            text.text = index.ToString();
            
            _currentSelect = chip_menu.gameObject;
        }

        /// <summary>
        /// Returns without changes for a null or empty pattern list. Otherwise it builds one entry
        /// per pattern, labelled by position. The selection is the manager's _select_index clamped
        /// to the last entry: index 5 with 3 entries selects entry 2.
        /// </summary>
        private void CreatChipMenu(List<PBBirthPattern> currentBrithPoint,EChipType type) 
        {
            if (currentBrithPoint == null || currentBrithPoint.Count < 1)
            {
                return;
            }
            if (m_chip_menu != null || m_chip_menu.Count>0)
            {
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    DestroyImmediate(m_chip_menu[i]);
                    m_chip_menu.Remove(m_chip_menu[i]);
                }
            }
            for (int i = 0; i < currentBrithPoint.Count; i++)
            {
                Image chip_menu = new GameObject(string.Format("{0}{1}", type, i.ToString()), typeof(Image)).GetComponent<Image>();
                m_chip_menu.Add(chip_menu);
                chip_menu.gameObject.SetActive(true);
                chip_menu.transform.SetParent(_menu_root);
                chip_menu.transform.position = Vector3.zero;
                chip_menu.transform.localScale = Vector3.one;
                Sprite t_sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(type);
                chip_menu.sprite = t_sprite;
                
                EventTrigger mTrigger = chip_menu.gameObject.AddComponent<EventTrigger>();
                EventTrigger.Entry mEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown, callback = new EventTrigger.TriggerEvent() };
                mEntry.callback.AddListener(delegate (BaseEventData evt)
                {
                    PointerEventData pointerEvent = evt as PointerEventData;
                    MouseEvent(pointerEvent.button, chip_menu);
                });
                mTrigger.triggers.Add(mEntry);
                
                Text text = new GameObject("index", typeof(Text)).GetComponent<Text>();
                text.transform.SetParent(chip_menu.transform);
                text.transform.position = Vector3.zero;
                text.transform.localScale = Vector3.one;
                text.font = _font;
                text.alignment = TextAnchor.MiddleCenter;
                text.fontSize = 25;
                text.text = i.ToString();
            }
            int index = Mathf.Min(SingletonBase<EditorRandomChipManager>.GetInstance()._select_index, m_chip_menu.Count - 1);
            _currentSelect = m_chip_menu[index].gameObject;
        }

        /// <summary>
        /// Only the left button changes selection. The clicked entry's position is looked up and
        /// sent to SetSelectedIndex.
        /// </summary>
        private void MouseEvent(eEditorSimulateMouseButton mouse, Image menu)
        {
            if (mouse == eEditorSimulateMouseButton.EEditorSimulateMouseButton_Left)
            {
                _currentSelect = menu.gameObject;
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    if (menu == m_chip_menu[i])
                    {
                        SingletonBase<EditorRandomChipManager>.GetInstance().SetSelectedIndex(i);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the menu on every brush change. It rebuilds only for init-random or init-group
        /// brushes, so any other brush, or none, leaves the menu empty.
        /// </summary>
        private void OnBrushChange(EditorBrush oldbrush, EditorBrush newburhs)
        {
            DstroyAllMenu();
            if (newburhs == null)
            {
                return;
            }
            if (newburhs.BrushType == EChipType.CT_InitRandom || newburhs.BrushType == EChipType.CT_InitGroup)
            {
                _currentBrithPointType = newburhs.BrushType;
                _menu_root.gameObject.SetActive(true);
                CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().GetChipTypyList(_currentBrithPointType) , _currentBrithPointType);
            }
        }

        private void DstroyAllMenu()
        {
            if (m_chip_menu != null)
            {
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    GameObject tempObj = m_chip_menu[i].gameObject;
                    DestroyImmediate(tempObj);
                }
                m_chip_menu.Clear();
            }
        }

        /// <summary>
        /// The manager's index is used directly as a position in m_chip_menu.
        /// </summary>
        private void OnSelectChanege(int index)
        {
            _currentSelect = m_chip_menu[index].gameObject;
        }

        /// <summary>
        /// Moves the selected entry's rect corner from local to world space, then to screen space
        /// through the editor UI camera, and draws a white quad there on each GUI pass.
        /// </summary>
        private void OnGUI()
        {
            if (_currentSelect != null)
            {
                var rectTransform = _currentSelect.GetComponent<RectTransform>();
                //获取矩形信息
                var r = rectTransform.rect;
                //坐标转换
                r.position = rectTransform.TransformPoint(r.position);
                r.position = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, r.position);

                EditorDrawUtils.DrawQuad(r, Color.white);
            }
        }
    }
}
