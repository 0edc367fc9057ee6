/*
 * Keeps a list of icons, one per birth pattern of the chip type the current brush paints, in step
 * with the birth-point manager. A brush change clears the list and, for weight, loop or henhouse
 * brushes, rebuilds it from the current level's matching pattern list. The manager's create,
 * delete and selection events then add an entry, remove one and renumber the rest, or move the
 * highlight. Clicking an entry sends its list position to the manager as the selected index, and
 * OnGUI draws a white outline around the highlighted entry on each GUI pass. List position is used
 * throughout as the pattern index.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MatchGame.MatchEditor
{
    public class EditorBirthPointToolPanel : MonoBehaviour{

        /// <summary>
        /// Font for the index labels on each entry; nothing in this class assigns it.
        /// </summary>
        public Font _font;
        private Transform _menu_root;
        /// <summary>
        /// Chip type of the active brush; it names new entries, picks their sprite and filters
        /// delete events.
        /// </summary>
        private IxneLix.Common.Config.EChipType _currentBrithPointType;
        /// <summary>
        /// Menu entries in display order; entry i carries a child Text named index that shows i.
        /// </summary>
        private List<Image> m_chip_menu=new List<Image>();
        /// <summary>
        /// Entry outlined by OnGUI; null draws nothing.
        /// </summary>
        private GameObject _currentSelect;
        
        // Use this for initialization
        void Start ()
    	{
            // The brush event is static, while the other three belong to the manager singleton;
            // OnDestroy removes all four so a destroyed panel is not called back.
            EditorBrush.OnBrushChange += OnBrushChange;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight += AddBrithPointMenu;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight += DeleteChipMenu;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege += OnSelectChanege;
     
    	    // Entries are parented under Viewport/Content.
    	    _menu_root = transform.Find("Viewport/Content");
    	   
    	}

        private void OnDestroy()
        {
            EditorBrush.OnBrushChange -= OnBrushChange;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight -= AddBrithPointMenu;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight -= DeleteChipMenu;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege -= OnSelectChanege;
        }

        /// <summary>
        /// Ignores deletions for a chip type other than the one shown, and deletions on an empty
        /// list. After removing entry index, it relabels every remaining entry with its new
        /// position. For example, deleting 1 from 0,1,2 leaves labels 0 and 1.
        /// </summary>
        private void DeleteChipMenu(int index, EChipType type)
        {
            if(type != _currentBrithPointType|| m_chip_menu.Count<1)
            {
                return;
            }

            if (m_chip_menu.Count > 0)
            {
                var temp_select_menu = m_chip_menu[index];
                DestroyImmediate(temp_select_menu.gameObject);
                m_chip_menu.RemoveAt(index);
            }

            for (int i = 0; i < m_chip_menu.Count; i++)
            {
                var m_index = m_chip_menu[i].transform.Find("index").GetComponent<Text>();
                m_index.text = i.ToString();
            }
        }

        /// <summary>
        /// index must be a valid position in the list; only the local highlight moves.
        /// </summary>
        private void OnSelectChanege(int index)
        {
            _currentSelect = m_chip_menu[index].gameObject;
        }

        /// <summary>
        /// Runs after the manager has added a pattern to its selected group, so the new entry's
        /// index is that group's Count - 1. With a group of 3, the entry is named after the brush
        /// type plus 2 and labelled 2. Returns when no group is selected.
        /// </summary>
        private void AddBrithPointMenu(PBBirthPattern point,bool iscreate)
        {
            if(SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup == null)
                return;
            int current_index = SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup.Count - 1;

            var chip_menu = new GameObject(string.Format("{0}{1}", _currentBrithPointType.ToString(), current_index), typeof(Image)).GetComponent<Image>();
            m_chip_menu.Add(chip_menu);
            chip_menu.gameObject.SetActive(true);
            chip_menu.transform.SetParent(_menu_root);
            // SetParent keeps world transform by default, so position and scale are reset
            // explicitly afterwards.
            chip_menu.transform.position = Vector3.zero;
            chip_menu.transform.localScale = Vector3.one;
           
            Sprite sp = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(_currentBrithPointType);
            chip_menu.sprite  = sp;

            // The PointerDown trigger passes the pressed button and this entry to MouseEvent. The
            // closure captures the entry, not an index, so it still resolves correctly after other
            // entries are deleted and renumbered.
            EventTrigger trigger = chip_menu.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry mouseDown = new UnityEngine.EventSystems.EventTrigger.Entry();
            mouseDown.eventID = EventTriggerType.PointerDown;
            mouseDown.callback = new EventTrigger.TriggerEvent();
            mouseDown.callback.AddListener(evt =>
            {
                PointerEventData pointEvt = evt as PointerEventData;
                MouseEvent(pointEvt.button, chip_menu);
            });
            trigger.triggers.Add(mouseDown);


            var Text_index = new GameObject("index", typeof(Text)).GetComponent<Text>();
            Text_index.transform.SetParent(chip_menu.transform);
            Text_index.transform.position = Vector3.zero;
            Text_index.transform.localScale = Vector3.one;
            Text_index.font = _font;
            Text_index.alignment = TextAnchor.MiddleCenter;
            Text_index.fontSize = 25;
            Text_index.text = current_index.ToString();


            // A newly added entry becomes the highlighted one.
            _currentSelect = chip_menu.gameObject;
     



        }



        /// <summary>
        /// Builds one entry per pattern, named by type plus position and labelled with the
        /// position; a null or empty list leaves the menu as it is. Afterwards the highlight goes
        /// to the manager's current selection index, which must lie within the new list.
        /// </summary>
        private void CreatChipMenu(List<PBBirthPattern> currentBrithPoint,EChipType type)
        {
            if(currentBrithPoint == null || currentBrithPoint.Count<1)
                return;

            if(m_chip_menu != null || m_chip_menu.Count>0)
            {
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    DestroyImmediate(m_chip_menu[i]);
                    m_chip_menu.Remove(m_chip_menu[i]);
                }
            }
        

            for (int i = 0; i < currentBrithPoint.Count; i++)
            {
                var chip_menu = new GameObject(string.Format("{0}{1}",type.ToString(), i.ToString()), typeof(Image)).GetComponent<Image>();
                m_chip_menu.Add(chip_menu);
                chip_menu.gameObject.SetActive(true);
                chip_menu.transform.SetParent(_menu_root);
                chip_menu.transform.position = Vector3.zero;
                chip_menu.transform.localScale = Vector3.one;

                Sprite sp = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(type);
                chip_menu.sprite = sp;

                EventTrigger trigger = chip_menu.gameObject.AddComponent<EventTrigger>();
                EventTrigger.Entry mouseDown = new UnityEngine.EventSystems.EventTrigger.Entry();
                mouseDown.eventID = EventTriggerType.PointerDown;
                mouseDown.callback = new EventTrigger.TriggerEvent();
                mouseDown.callback.AddListener(evt =>
                {
                    PointerEventData pointEvt = evt as PointerEventData;
                    MouseEvent(pointEvt.button, chip_menu);
                });
                trigger.triggers.Add(mouseDown);


                var Text_index = new GameObject("index", typeof(Text)).GetComponent<Text>();
                Text_index.transform.SetParent(chip_menu.transform);
                Text_index.transform.position = Vector3.zero;
                Text_index.transform.localScale = Vector3.one;
                Text_index.font = _font;
                Text_index.alignment = TextAnchor.MiddleCenter;
                Text_index.fontSize = 25;
                Text_index.text = i.ToString();
            }

            int current_index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
            _currentSelect = m_chip_menu[current_index].gameObject;
        }

        /// <summary>
        /// Only a button whose enum value is zero selects. The entry's list position is found by
        /// reference comparison and sent to the manager.
        /// </summary>
        private void MouseEvent(eEditorSimulateMouseButton mouse, Image menu)
        {
            if (mouse == 0)
            {
                    _currentSelect = menu.gameObject;
                    for (int i = 0; i < m_chip_menu.Count; i++)
                    {
                        if(menu == m_chip_menu[i])
                        {
                            SingletonBase<EditorBrithPointMgr>.GetInstance().SetSelectedIndex(i);
                         }
                    }
            }
          
        }

        /// <summary>
        /// Every brush change, including one to null, first clears the menu. Brush types other than
        /// the three below still set _currentBrithPointType but leave the list empty.
        /// </summary>
        private void OnBrushChange(EditorBrush oldbrush, EditorBrush newburhs)
        {
            DstroyAllMenu();
            if(newburhs == null)
                return;

            _currentBrithPointType = newburhs.BrushType;
            // Each of the three types reads a different list from the current level; the root is
            // made visible before building.
            if (newburhs.BrushType == EChipType.CT_BirthPointWeight)
            {
                _menu_root.gameObject.SetActive(true);
                CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp,_currentBrithPointType);
            }else if (newburhs.BrushType == EChipType.CT_BirthPointLoop)
            {
                _menu_root.gameObject.SetActive(true);
                CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp, _currentBrithPointType);
            }else if (newburhs.BrushType == EChipType.CT_Henhouse)
            {
                _menu_root.gameObject.SetActive(true);
                CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.GetHenhouseBirthPatternList(), _currentBrithPointType);
            }
           
        }

        /// <summary>
        /// Destroys each entry's GameObject, not just its Image, then empties the list so new
        /// entries number from zero.
        /// </summary>
        void DstroyAllMenu()
        {
            if (m_chip_menu != null)
            {
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    GameObject dele_menu = m_chip_menu[i].gameObject;
                    DestroyImmediate(dele_menu);
                }

                m_chip_menu.Clear();
            }
        }

        /// <summary>
        /// rect.position is the local lower-left corner. It is moved to world space and then to
        /// screen space through the editor UI camera, while width and height stay in local units.
        /// </summary>
        void OnGUI()
        {
            if (_currentSelect != null)
            {
                var t_rectTransform = _currentSelect.GetComponent<RectTransform>();

                Rect _rect = t_rectTransform.rect;
                _rect.position = t_rectTransform.TransformPoint(_rect.position);
                _rect.position = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, _rect.position);
                EditorDrawUtils.DrawQuad(_rect, Color.white);
            }
        }
    }
}
