/*
 * Holds a spawn weight for each chip id, plus each chip's share of the total weight, for the
 * editor's chance settings. Load fills both dictionaries from a chip list, using either the chips'
 * own weights or a parallel list of weights, and keeps a reference to that chip list. SetChance
 * then changes one weight, recomputes every share, writes the weights back into the loaded chip
 * entries and raises OnChanceChange. LoadDefault and LoadWeight take the chip list from the
 * current level's plain or weighted birth pattern.
 */
using System;
using System.Collections.Generic;

using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
	public class EditorChanceSettingManager : SingletonBase<EditorChanceSettingManager>, IEditorManagerBase
    {
        public event DelegateOnChanceChange OnChanceChange;
        public List<PBChipInfo> EditorBirthPoint
        {
            get { return _editorBirthPoint; }
        }

        public const int DEFAULT_CHANCE = 100;
        private List<PBChipInfo> _editorBirthPoint;
        /// <summary>
        /// Weights by chip id; entries stay across loads until Clear, so ids from an earlier list
        /// still count toward SetChance's total.
        /// </summary>
        private Dictionary<uint, uint> _chances = new Dictionary<uint, uint>();
        private Dictionary<uint, float> _chancePercents = new Dictionary<uint, float>();
        
        public EditorChanceSettingManager()
        {
        }

        public void Initialize()
        {
        }

        public float GetChancePercent(uint id)
        {
            float chancePercent;
            if (_chancePercents.TryGetValue(id, out chancePercent))
            {
                return chancePercent;
            }
            return 0.0f;
        }

        public uint GetChance(uint id)
        {
            UInt32 chance;
            if (_chances.TryGetValue(id, out chance))
            {
                return chance;
            }
            return 0;
        }

        // 改变该id的生成权重
        public void SetChance(uint id, uint chance)
        {
            // Until a load has set a non-empty chip list, this does nothing, not even store the
            // weight.
            if (_editorBirthPoint.Count < 1)
            {
                return;
            }
            if (_chances.ContainsKey(id))
            {
                _chances[id] = chance;
            }
            else
            {
                _chances.Add(id, chance);
            }
            // 重新计算各棋盘块生成的概率
            uint totalWeight = 0;
            // Sums every stored weight, including ids that are not in the current chip list.
            foreach (uint weight in _chances.Values)
            {
                totalWeight += weight;
            }
            if (totalWeight > 0)
            {
                // Example: weights 100, 100 and 200 give a total of 400 and shares of 0.25, 0.25
                // and 0.5. Each weight is also written into its chip entry, and after LoadDefault
                // or LoadWeight that entry belongs to the level's own chip list.
                for (int i = 0; i < _editorBirthPoint.Count; i++)
                {
                    uint chip_chance = GetChance(_editorBirthPoint[i].chip_id);
                    EditorBirthPoint[i].weight = chip_chance;
                    SetChancePercent(_editorBirthPoint[i].chip_id, (float)chip_chance / totalWeight);
                }
            }
            else
            {
                // A zero total sets every share to 0 instead of dividing.
                for (int i = 0; i < _editorBirthPoint.Count; i++)
                {
                    SetChancePercent(_editorBirthPoint[i].chip_id, 0.0f);
                }
            }

            RaiseOnChanceChange(id, chance);

        }

        /// <summary>
        /// Adds the id when it is missing, otherwise overwrites its share.
        /// </summary>
        private void SetChancePercent(uint id, float chancePercent)
        {
            if (_chancePercents.ContainsKey(id))
            {
                _chancePercents[id] = chancePercent;
            }
            else
            {
                _chancePercents.Add(id, chancePercent);
            }

        }

        public void Clear()
        {
            // Empties only the weights and shares; the stored chip list stays in place.
            _chances.Clear();
            _chancePercents.Clear();
        }

        //遍历当前关卡数据并去执行对应操作
        public void LoadDefault()
        {
            PBBirthPattern curr_BirthPattern = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_bp;
            if (curr_BirthPattern == null)
            {
                return;
            }

            List<PBChipInfo> bps = curr_BirthPattern.chips;
            Load(bps);
        }

        public void LoadWeight(int p_index)
        {
            // An index outside the level's weighted list throws before the null check is reached.
            PBBirthPattern curr_BirthPattern = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[p_index];
            if (curr_BirthPattern == null)
            {
                return;
            }
            List<PBChipInfo> bps = curr_BirthPattern.chips;
            Load(bps);
        }

        //遍历当前列表并刷新
        public void Load(List<PBChipInfo> bps)
        {
            // Null or empty input returns without touching the dictionaries or the stored list.
            if (null == bps || bps.Count < 1)
            {
                return;
            }
            uint totalWeight = 0;
            for (int i = 0; i < bps.Count; i++)
            {
                totalWeight += bps[i].weight;
            }
            for (int i = 0; i < bps.Count; i++)
            {
                if (_chances.ContainsKey(bps[i].chip_id))
                {
                    _chances[bps[i].chip_id] = bps[i].weight;
                    // Each share is the chip's weight over the list's total: weights 100 and 300
                    // give 0.25 and 0.75.
                    _chancePercents[bps[i].chip_id] = totalWeight > 0 ? (float)bps[i].weight / (float)totalWeight : 0.0f;
                }
                else
                {
                    _chances.Add(bps[i].chip_id, bps[i].weight);
                    _chancePercents.Add(bps[i].chip_id, totalWeight > 0 ? (float)bps[i].weight / (float)totalWeight : 0.0f);
                }
            }
            _editorBirthPoint = bps;
        }

        public void Load(List<PBChipInfo> bps, List<UInt32> chances)
        {
            // The weights list must match the chip list one to one by position, or nothing is
            // loaded.
            if (null == bps || bps.Count < 1 || null == chances || chances.Count != bps.Count)
            {
                return;
            }
            uint totalWeight = 0;
            for (int i = 0; i < chances.Count; i++)
            {
                totalWeight += chances[i];
            }

            // A uint can't be negative, so this branch handles only the case where every weight is
            // zero.
            if (totalWeight <= 0)  //如果权重值都为0，则概率都为0
            {
                for (int i = 0; i < bps.Count; i++)
                {
                    if (_chances.ContainsKey(bps[i].chip_id))
                    {
                        _chances[bps[i].chip_id] = chances[i];
                        _chancePercents[bps[i].chip_id] = 0.0f;
                    }
                    else
                    {
                        _chances.Add(bps[i].chip_id, chances[i]);
                        _chancePercents.Add(bps[i].chip_id, 0.0f);
                    }
                }
            }
            else
            {
                for (int i = 0; i < bps.Count; i++)
                {
                    if (_chances.ContainsKey(bps[i].chip_id))
                    {
                        // The weights come from the chances list; the chips' own weight fields are
                        // not changed here.
                        _chances[bps[i].chip_id] = chances[i];
                    }
                    else
                    {
                        _chances.Add(bps[i].chip_id, chances[i]);
                    }
                    // The dictionary indexer adds the id when it is missing, so no ContainsKey
                    // check is needed for the shares.
                    _chancePercents[bps[i].chip_id] = (float)chances[i] / (float)totalWeight;
                }
            }
            _editorBirthPoint = bps;
        }

        public void RaiseOnChanceChange(uint id, uint chance)
        {
            if (OnChanceChange != null)
            {
                OnChanceChange(id, chance);
            }
        }

        public void Update()
        {
        }
    }
}
