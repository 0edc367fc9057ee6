/*
 * Keeps two lists of birth patterns, one for the random-init brush and one for the group-init
 * brush, and edits whichever list the current brush type selects. Init subscribes to brush
 * changes. On a random or group brush, OnBrushChange reloads that list from the level data manager
 * and resolves the selected pattern again. The create, delete, select, add and remove methods then
 * change the list or the selected pattern's chips and raise a matching event for listeners. Each
 * list keeps its own selected index, so switching between the two brushes returns to that brush's
 * earlier selection.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorRandomChipManager : SingletonBase<EditorRandomChipManager>
    {
        public delegate void SelectChanegeDelegate(int p_index);
        public delegate void CreatRandomChipDelegate(PBBirthPattern point, bool iscreate);
        public delegate void DeleteRandomChipDelegate(int index, EChipType type);
        public delegate void AddChipDelegate(int index, uint chip_id);
        public delegate void RemovechipDelegate(int index, uint chip_id);

        /// <summary>
        /// Per-brush pattern lists; m_selectgroup sends reads and writes to one of them according
        /// to _currentBrushType.
        /// </summary>
        private List<PBBirthPattern> m_Random_select;
        private List<PBBirthPattern> m_Group_select;

        private PBBirthPattern current_selectgroup;
        private int m_Random_index;
        private int m_Group_index;

        /// <summary>
        /// Gives null and ignores writes when the brush type is neither CT_InitRandom nor
        /// CT_InitGroup, so any caller that indexes it needs one of those two brushes active first.
        /// </summary>
        public List<PBBirthPattern> m_selectgroup
        {
            get
            {
                if (_currentBrushType == EChipType.CT_InitRandom)
                {
                    return m_Random_select;
                }
                else if (_currentBrushType == EChipType.CT_InitGroup)
                {
                    return m_Group_select;
                }

                return null;

            }
            set
            {
                if (_currentBrushType == EChipType.CT_InitRandom)
                {
                    m_Random_select = value;
                }
                else if (_currentBrushType == EChipType.CT_InitGroup)
                {
                    m_Group_select = value;
                }
            }
        }

        /// <summary>
        /// Routed the same way as m_selectgroup; for any other brush type, reads give 0 and writes
        /// are dropped.
        /// </summary>
        public int _select_index
        {
            get
            {
                if (_currentBrushType == EChipType.CT_InitRandom)
                {
                    return m_Random_index;
                }
                else if (_currentBrushType == EChipType.CT_InitGroup)
                {
                    return m_Group_index;
                }

                return 0;
            }
            set
            {
                if (_currentBrushType == EChipType.CT_InitRandom)
                {
                    m_Random_index = value;
                }
                else if (_currentBrushType == EChipType.CT_InitGroup)
                {
                    m_Group_index = value;
                }
            }
        }

        public EChipType _currentBrushType;

        public event SelectChanegeDelegate OnSelectChanege;
        public event CreatRandomChipDelegate OnCreatRandomChip;
        public event DeleteRandomChipDelegate OnDeleteRandomChip;
        public event AddChipDelegate OnAddChip;
        public event RemovechipDelegate OnRemoveChip;

        public void Init()
        {
            EditorBrush.OnBrushChange += OnBrushChange;
        }

        private void Update()
        {
            
        }

        private void OnBrushChange(EditorBrush oldbrush, EditorBrush newbrush)
        {
            if(null==newbrush)
                return;
            if (newbrush.BrushType == EChipType.CT_InitRandom || newbrush.BrushType == EChipType.CT_InitGroup)
            {
                _currentBrushType = newbrush.BrushType;
                m_selectgroup = SingletonBase<EditorLevelDataMgr>.GetInstance().GetChipTypyList(_currentBrushType); 
            }
            // This runs for every non-null brush. After a switch to a brush of another type the
            // list is null, so the selection clears. An index past the end also gives null, e.g.
            // index 3 in a 3-item list.
            current_selectgroup = m_selectgroup != null && _select_index < m_selectgroup.Count ? m_selectgroup[_select_index] : null;
        }

        public void CreatRandomChip()
        {
            PBBirthPattern p_Birth = new PBBirthPattern();
            // The new id is the list length before the add, e.g. 4 existing patterns give id 4.
            p_Birth.pattern_id = (uint)m_selectgroup.Count;
            p_Birth.pattern_type = _currentBrushType;
            m_selectgroup.Add(p_Birth);
            OnCreatRandomChip(p_Birth, true);
        }

        public void DeleteRandomChip(int index)
        {
            PBBirthPattern removed = m_selectgroup[index];
            m_selectgroup.Remove(removed);
            if (current_selectgroup == removed)
            {
                current_selectgroup = null;
            }
            // Deleting an entry that sits before the selection shifts the index down, so it still
            // points at the same pattern; e.g. with 3 selected, deleting 1 makes the index 2.
            if (index < _select_index)
            {
                _select_index--;
            }
            OnDeleteRandomChip(index, _currentBrushType);
        }

        public void SelectRandomChip(int p_index)
        {
            _select_index = p_index;
            current_selectgroup = m_selectgroup[p_index];
            OnSelectChanege(p_index);
        }

        /// <summary>
        /// Appends a chip with weight 1 to the selected pattern and does nothing when none is
        /// selected; adding the same id twice gives two entries.
        /// </summary>
        public void AddRandomChip(uint chip_id)
        {
            if(null==current_selectgroup)
                return;

            PBChipInfo p_info = new PBChipInfo();
            p_info.chip_id = chip_id;
            p_info.weight = 1;

            current_selectgroup.chips.Add(p_info);
            OnAddChip(_select_index, chip_id);
        }

        public void RemoveRandomChip(int index,uint chip_id)
        {
            if (null == current_selectgroup)
                return;

            // Walks backwards so a removal doesn't skip the entry that slides into index i; every
            // entry with this chip_id is removed.
            for (int i = current_selectgroup.chips.Count - 1; i >= 0; i--)
            {
                if (current_selectgroup.chips[i].chip_id == chip_id)
                    current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
            }

            OnRemoveChip(index, chip_id);
        }

        /// <summary>
        /// Same as SelectRandomChip except that no selection event is raised.
        /// </summary>
        public void SetSelectedIndex(int index)
        {
            _select_index = index;
            current_selectgroup = m_selectgroup[index];
        }
    }
}
