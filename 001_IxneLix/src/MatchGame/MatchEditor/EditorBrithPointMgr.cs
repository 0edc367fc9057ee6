/*
 * Tracks three kinds of spawn-point group for the level editor, keeping one group list and one
 * selected index per kind, and raises events so views can follow each change. Init subscribes to
 * brush changes. Each brush change sets the current brush type and points that kind's list at the
 * current level's data, so later creates, deletes and chip edits change the level directly. The
 * m_selectgroup and _select_index properties send every read and write to the slot of the current
 * brush type. Chip edits act on the group last chosen through SelectWeightPoint or
 * SetSelectedIndex, until that group is deleted; a brush change points them at the selected group
 * of the brush's kind.
 */
using System.Collections.Generic;

using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrithPointMgr : SingletonBase<EditorBrithPointMgr>
    {
        public delegate void SelectChanegeDelegate(int p_index);
        public event SelectChanegeDelegate OnSelectChanege;

        public delegate void CreatWeightPointDelegate(PBBirthPattern point, bool iscreate);
        public event CreatWeightPointDelegate OnCreatPointWeight;

        public delegate void DeleteWeightPointDelegate(int index, EChipType type);
        public event DeleteWeightPointDelegate OnDeletePointWeight;

        public delegate void AddChipDelegate(int index, uint chip_id);
        public event AddChipDelegate OnAddChip;

        public delegate void RemovechipDelegate(int index, uint chip_id);
        public event RemovechipDelegate OnRemoveChip;

        public delegate void OnChipWeightChanegeDelegate(uint chip_id, int weight);
        public event OnChipWeightChanegeDelegate OnWeightChaege;

        /// <summary>
        /// Once a brush change assigns it, each list is the level's own list, not a copy.
        /// </summary>
        private List<PBBirthPattern> m_weight_select;
        private List<PBBirthPattern> m_Loop_select;
        private List<PBBirthPattern> m_henhouse_select;

        /// <summary>
        /// The group that chip adds, removes and weight changes act on; only the two selection
        /// methods and brush changes (the kind's selected group) set it, and deleting it clears it.
        /// </summary>
        private PBBirthPattern current_selectgroup = null;

        /// <summary>
        /// When the brush type is none of the three group kinds, for example the plain birth point
        /// type, the getter returns null and the setter discards the value.
        /// </summary>
        public List<PBBirthPattern> m_selectgroup
        {
            get
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    return m_weight_select;
                }
                else if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    return m_Loop_select;
                }
                else if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    return m_henhouse_select;
                }

                return null;

            }
            set
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    m_weight_select = value;
                }
                else if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    m_Loop_select = value;
                }
                else if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    m_henhouse_select = value;
                }

            }
        }

        private int m_weight_index;
        private int m_loop_index;
        private int m_henhouse_index;
        /// <summary>
        /// Uses the same routing as m_selectgroup: for other brush types it reads 0 and ignores
        /// writes.
        /// </summary>
        public int _select_index
        {
            get
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    return m_weight_index;
                }
                else if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    return m_loop_index;
                }
                else if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    return m_henhouse_index;
                }

                return 0;

            }
            set
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    m_weight_index = value;
                }
                else if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    m_loop_index = value;
                }
                else if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    m_henhouse_index = value;
                }


            }
        }

        /// <summary>
        /// Must be set before m_selectgroup or _select_index is assigned, since both route on it.
        /// </summary>
        public EChipType _currentBrushType;

        /// <summary>
        /// Without this call, brush changes are never received and the group lists stay unset.
        /// </summary>
        public void Init()
        {
            EditorBrush.OnBrushChange += OnBrushChange;
        }

        // Update is called once per frame
        private void Update()
        {

        }



        private void OnBrushChange(EditorBrush oldbrush, EditorBrush newbrush)
        {
            if (null == newbrush)
            {
                return;
            }

            if (newbrush.BrushType == EChipType.CT_BirthPoint)
            {
                // The plain birth point type has no slot, so the index write below is dropped and
                // the index reads 0.
                _currentBrushType     = EChipType.CT_BirthPoint;
                _select_index         = 0;
            
            }
            if (newbrush.BrushType == EChipType.CT_BirthPointWeight)
            {
                // The type is set before the list is assigned, so the property setter stores the
                // list in the weight slot.
                _currentBrushType = EChipType.CT_BirthPointWeight;
                // Creates the level's list when it is missing, so the property never holds null
                // and later adds go into the level data.
                if (null == SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp = new List<PBBirthPattern>();
                }
                m_selectgroup = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp;
            

            }
            if (newbrush.BrushType == EChipType.CT_BirthPointLoop)
            {
                _currentBrushType = EChipType.CT_BirthPointLoop;
                if (null == SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp = new List<PBBirthPattern>();
                }
                m_selectgroup =SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp;
            

            }

            if (newbrush.BrushType == EChipType.CT_Henhouse)
            {
                _currentBrushType = EChipType.CT_Henhouse;
                // The henhouse list comes from a method on the level rather than from a field.
                m_selectgroup = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.GetHenhouseBirthPatternList();
            }
            current_selectgroup = m_selectgroup != null && _select_index < m_selectgroup.Count ? m_selectgroup[_select_index] : null;
        }

        public void CreatWeightPoint()
        {
            PBBirthPattern point = new PBBirthPattern();
            // New ids count up from the list length: with three groups, the new group gets id 3.
            point.pattern_id = (uint)m_selectgroup.Count;
            point.pattern_type = _currentBrushType;
            m_selectgroup.Add(point);
            // The true flag tells listeners that the group was created.
            OnCreatPointWeight(point, true);

        }

        public void DeleteWeightPoint(int index)
        {
            // Removes the element at the given index by reference; an index outside the list
            // throws before the event is raised.
            PBBirthPattern removed = m_selectgroup[index];
            m_selectgroup.Remove(removed);
            if (current_selectgroup == removed)
            {
                current_selectgroup = null;
            }
            if (index < _select_index)
            {
                _select_index--;
            }
            OnDeletePointWeight(index, _currentBrushType);
        }

        public void SelectWeightPoint(int p_index)
        {
            _select_index = p_index;
            // Remembers the chosen group so chip edits know where to apply; an index outside the
            // list throws before the event fires.
            current_selectgroup = m_selectgroup[p_index];
            OnSelectChanege(p_index);

        }

        public void AddWeightPointChip(uint chip_id)
        {
            // Until a group has been selected, nothing happens, and the event is not raised
            // either.
            if (null == current_selectgroup)
            {
                return;
            }
            if (_currentBrushType == EChipType.CT_BirthPointLoop)
            {
                PBChipInfo chip = new PBChipInfo();
                chip.chip_id = chip_id;
                current_selectgroup.chips.Add(chip);
            }
            else if (_currentBrushType == EChipType.CT_BirthPointWeight)
            {
                PBChipInfo chip = new PBChipInfo();
                chip.chip_id = chip_id;
                // Weight groups start each new chip at 100; loop and henhouse chips keep the
                // default weight of a new PBChipInfo.
                chip.weight = 100;
                current_selectgroup.chips.Add(chip);
            }
            else if(_currentBrushType == EChipType.CT_Henhouse)
            {
                PBChipInfo chip = new PBChipInfo();
                chip.chip_id = chip_id;
                current_selectgroup.chips.Add(chip);
            }
           
            // Listeners receive the selected index of the current brush type and the chip id.
            OnAddChip(_select_index, chip_id);

        }

        public void RemoveChip(int index, uint chip_id)
        {
            if (null == current_selectgroup)
            {
                return;
            }
            if (_currentBrushType == EChipType.CT_BirthPointLoop)
            {
                // Each branch matches entries by chip id alone and ignores their weight.
                for (int i = current_selectgroup.chips.Count - 1; i >= 0; i--)
                {
                    if (current_selectgroup.chips[i].chip_id == chip_id)
                    {
                        current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
                    }
                }
            }
            else if (_currentBrushType == EChipType.CT_BirthPointWeight)
            {
                for (int i = current_selectgroup.chips.Count - 1; i >= 0; i--)
                {
                    if (current_selectgroup.chips[i].chip_id == chip_id)
                    {
                        current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
                    }
                }
            }
            else if(_currentBrushType == EChipType.CT_Henhouse)
            {
                for (int i = current_selectgroup.chips.Count - 1; i >= 0; i--)
                {
                    if (current_selectgroup.chips[i].chip_id == chip_id)
                    {
                        current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
                    }
                }
            }

            // The event carries the caller's index, not _select_index.
            OnRemoveChip(index, chip_id);

        }
        /// <summary>
        /// 保存权重
        /// </summary>

        public void SetChipWeight(uint chip_id, int weight)
        {
            // Sets the weight on every entry in the selected group with this chip id, with the int
            // cast to uint.
            for (int i = 0; i < current_selectgroup.chips.Count; i++)
            {
                if (current_selectgroup.chips[i].chip_id == chip_id)
                {
                    current_selectgroup.chips[i].weight = (uint)weight;
                }
            }
            OnWeightChaege(chip_id, weight);
        }

        /// <summary>
        /// Makes the same selection as SelectWeightPoint but does not raise OnSelectChanege.
        /// </summary>
        public void SetSelectedIndex(int index)
        {
            _select_index = index;
            current_selectgroup = m_selectgroup[index];
        }

    }
}
