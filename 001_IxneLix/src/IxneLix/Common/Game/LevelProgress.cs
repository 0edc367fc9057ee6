/*
 * Estimates how far the player is toward each goal chip as a fraction, and combines these into one
 * weighted level progress value. Setup reads the goal for the CT_Collection chip and restores
 * progress and step sizes from recovery data, or else computes step sizes from the current board.
 * It then subscribes to chip damage and to wait and settlement entry. Each damage event advances
 * every damaged goal chip by its step size, capped at 0.99 until LevelGoal reports the goal met.
 * Entering wait or settlement recomputes the collection chip's progress from board paths and keeps
 * the result only if it is higher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using System.Linq;

namespace IxneLix.Common.Game
{
    public class LevelProgress
    {
        //每种收集物的进度；
        Dictionary<UInt32, float> _progress;

        
        //每种收集物，不同进度的增长幅度；
        Dictionary<UInt32, float> _percent;
        /// <summary>
        /// Chip id of the CT_Collection chip type, looked up from the chip manager whether or not
        /// it is a level goal.
        /// </summary>
        UInt32 _collectionChipId;
        /// <summary>
        /// Goal count for that chip. It stays 0 when the chip is not a goal, which makes
        /// ComputeCollectionProgress return at once.
        /// </summary>
        UInt32 _collectionGoalNum;

        public LevelProgress()
        {
        }

        /// <summary>
        /// Needs LevelController's level and its LevelGoal already set up, since Initialize reads
        /// remaining counts through GetNeedNum.
        /// </summary>
        public void Setup()
        {
            var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;
            var pbCollections = levelGoal.Data.collections;

            _collectionChipId = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_Collection).chip_id;
            for (int i = 0; i < pbCollections.Count; i++)
            {
                if (pbCollections[i].chip_id == _collectionChipId)
                {
                    _collectionGoalNum = pbCollections[i].number;
                    break;
                }
            }
            

            var recoverData = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData();

            if (recoverData != null)
            {
                _progress = new Dictionary<uint, float>();
                _percent = new Dictionary<uint, float>();
                for (int i = 0; i < recoverData.progress.Count; i++)
                {
                    _progress.Add(recoverData.progress[i].chip_id, recoverData.progress[i].progress);
                    _percent.Add(recoverData.progress[i].chip_id, recoverData.progress[i].percent);
                }
            }
            else
            {
                Initialize();
            }

            // Settlement entry reuses the wait handler, so collection progress is recomputed on
            // both transitions.
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipDamage += OnCellChipDamage;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter += OnWaitStateEnter;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnSettlementStateEnter += OnWaitStateEnter;
        }



        /// <summary>
        /// Returns 0 for chips that are not goals, the same as no progress.
        /// </summary>
        public float GetProgress(UInt32 collectChipId)
        {
            float num;
            if (_progress.TryGetValue(collectChipId, out num))
            {
                return num;
            }

            return 0;
        }

        public float GetPercent(UInt32 collectChipId)
        {
            float num;
            if (_percent.TryGetValue(collectChipId, out num))
            {
                return num;
            }

            return 0;
        }

        //收集物有几个级别
        int GetChipGradeNum(ICellChip chip)
        {
            // A multi-grade chip needs Grade + 1 hits, so grade 2 means 3; any other chip counts
            // as 1.
            if (chip.MultiGrade)
            {
                return chip.Grade + 1;
            }

            return 1;
        }



        /// <summary>
        /// Sums hits for the cell's destroyable chips in order, stopping after targetChip
        /// inclusive; with a null target it sums all of them. Example: a grade-1 multi-grade chip
        /// above a plain target gives 2 + 1 = 3.
        /// </summary>
        int GetCellGradeNum(ICell cell, ICellChip targetChip)
        {
            int gradeNum = 0;

            var chips = cell.DestroyableChips;
            for (int i = 0; i < chips.Length; ++i)
            {
                gradeNum += GetChipGradeNum(chips[i]);
                if (chips[i] == targetChip)
                    break;
            }
            return gradeNum;
        }

        /// <summary>
        /// Scans every chip on the board that maps to collectChipId and returns the total hits
        /// needed to reach them, via GetCellGradeNum. hasNum counts collectible units, with
        /// multi-grade chips adding Grade + 1. maxGradeConfig is the largest grade_resource count
        /// seen, at least 1.
        /// </summary>
        int GetGradeNum(UInt32 collectChipId, out int hasNum, out int maxGradeConfig)
        {
            var cb = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;

            hasNum = 0;
            maxGradeConfig = 1;

            int gradeNum = 0;

            foreach (var cell in cb.Cells)
            {
                foreach (var chip in cell.Chips)
                {
                    if (chip.MultiGrade && chip.Grade >= 0 && chip.Data.downgrade_chip_id == collectChipId)
                    {
                        gradeNum += GetCellGradeNum(cell, chip);
                        hasNum += (chip.Grade + 1);

                        if (maxGradeConfig < chip.Data.grade_resource.Count)
                            maxGradeConfig = chip.Data.grade_resource.Count;
                    }

                    if (chip.Data.collapsed_chip_id > 0)
                    {
                        if (chip.Data.collapsed_chip_id == collectChipId)
                        {
                            gradeNum += GetCellGradeNum(cell, chip);
                            hasNum += 1;
                        }
                    }
                    else
                    {
                        if (chip.ChipId == collectChipId)
                        {
                            gradeNum += GetCellGradeNum(cell, chip);
                            hasNum += 1;
                        }
                    }
                }
            }

            return gradeNum;
        }



        /// <summary>
        /// Base progress is the finished fraction of the collection goal. Each collection chip
        /// still on the board adds up to one more unit, scaled by how short the cheapest of its
        /// collection paths is; 9 or more steps add nothing.
        /// </summary>
        void ComputeCollectionProgress()
        {
            if(_collectionGoalNum <= 0)
            {
                return;
            }

            var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;
            var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            var leftNum = levelGoal.GetNeedNum(_collectionChipId);
            var finishNum = _collectionGoalNum - leftNum;
            var progress = finishNum / (float)_collectionGoalNum;

            foreach(var cell in chessBoard.Cells)
            {
                if (!cell.HasChipType(EChipType.CT_Collection)) continue;

                List<List<Cell>> paths = chessBoard.GetCollectionCellPaths(cell);

                //最小移动数量
                int minStep = 9;
                for (int i = 0; i < paths.Count; ++i)
                {
                    // A path costs its length minus one, plus the extra hits of any later cell
                    // that needs more than one. Example: goal 4 with 1 collected gives 0.25; a
                    // chip whose best path costs 3 adds (9 - 3) / 9 / 4 ≈ 0.167, for about 0.417
                    // in total.
                    int step = paths[i].Count - 1;
                    for (int j = 1; j < paths[i].Count; ++j)
                    {
                        int gradeNum = GetCellGradeNum(paths[i][j], null);
                        if (gradeNum > 1)
                        {
                            step += gradeNum - 1;
                        }
                    }


                    if (step < minStep)
                    {
                        minStep = step;
                    }
                }

                if (minStep < 9)
                {
                    progress += (9 - minStep) / 9f / _collectionGoalNum;
                }
            }

            
            // Progress only ever rises here, so a worse board position never lowers the stored
            // value.
            if(_progress[_collectionChipId] < progress)
            {
                _progress[_collectionChipId] = progress;
            }
        }


        /// <summary>
        /// Resets every goal's progress to 0. It sets each goal's step size to 1 divided by an
        /// estimate of the total hits needed, taken from the board through GetGradeNum.
        /// </summary>
        public void Initialize()
        {
            var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;
            var pbCollections = levelGoal.Data.collections;

            _progress = new Dictionary<uint, float>();
            for (int i = 0; i < pbCollections.Count; i++)
            {
                _progress.Add(pbCollections[i].chip_id, 0f);
            }

            

            _percent = new Dictionary<uint, float>();
            for (int i = 0; i < pbCollections.Count; i++)
            {
                UInt32 chipId = pbCollections[i].chip_id;

                UInt32 collectionNum = levelGoal.GetNeedNum(chipId);
                int ss;
                int maxGradeConfig;
                int ggNum = GetGradeNum(chipId, out ss, out maxGradeConfig);
                // No matching chips on the board yet, so each needed unit is assumed to take half
                // the max grade count, rounded up. Example: need 5 with 3 max grades gives a = 2,
                // 10 hits, step 0.1.
                if(ss == 0)
                {
                    int a = Mathf.CeilToInt(maxGradeConfig / 2.0f);//最大现存级数为 最大级数的一半，向上取整

                    long gradeNum = collectionNum * a;
                    _percent.Add(chipId, (1.0f / gradeNum));
                }
                else if(ss < collectionNum)
                {
                    // Fewer units are on the board than needed, so the unseen ones are
                    // extrapolated at the board's average hits per unit. Example: 6 hits over 2
                    // units with need 5 gives t = 3, total 6 + ceil(3 * 3) = 15, step 1/15.
                    float t = ggNum / (float)ss;
                    int total = ggNum + Mathf.CeilToInt(t * (collectionNum - ss));

                    _percent.Add(chipId, (1.0f / total));
                }
                else
                {
                    // Enough units are on the board, so the step is one over the hits counted.
                    _percent.Add(chipId, 1.0f / ggNum);
                }

                
            }
        }



        /// <summary>
        /// Weighted average of goal progress, with weight 0 treated as 100. Example: weights 100
        /// and 300 with progress 0.5 and 0.2 give 0.5 * 0.25 + 0.2 * 0.75 = 0.275. With no goals
        /// the total is 0 and the result is 0.
        /// </summary>
        public float GetProgress()
        {
            var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;

            //需要考虑权重
            UInt32[] weights = new UInt32[levelGoal.Data.collections.Count];
            for (int i = 0; i < levelGoal.Data.collections.Count; ++i)
            {
                if (levelGoal.Data.collections[i].weight == 0)
                {
                    weights[i] = 100;
                }
                else
                {
                    weights[i] = levelGoal.Data.collections[i].weight;
                }
            }


            UInt32 total = 0;
            for (int i = 0; i < weights.Length; ++i)
            {
                total += weights[i];
            }

            if (total <= 0)
                return 0f;


            float p = 0;
            for (int i = 0; i < weights.Length; ++i)
            {
                UInt32 collectChipId = levelGoal.Data.collections[i].chip_id;
                p += _progress[collectChipId] * weights[i] / (float)total;
            }

            return p;
        }

        void OnWaitStateEnter()
        {
            var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;

            //hacky 使待机状态下，收集物可以维持进展；这个逻辑仅用于包收集物BN8
            ComputeCollectionProgress();


            string s = string.Join(
                ",",
                levelGoal.Data.collections.Select(c=>_progress[c.chip_id].ToString()).ToArray()
                ) + "\\n" + GetProgress().ToString(); ;
        }

        void OnCellChipDamage(ICell cell, ICellChip chip)
        {
            // Every goal chip in the damaged cell advances, not just the one hit. Once LevelGoal
            // reports none needed the value jumps to 1; otherwise it grows by _percent and stops
            // at 0.99, so only completion reaches 1.
            ICellChip[] chips = cell.DestroyableChips;
            for (int i = 0; i < chips.Length; ++i)
            {
                var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;
                var chipId = levelGoal.GetCollectId(chips[i]);

                //非收集物，继续下一个
                if (!_progress.ContainsKey(chipId)) continue;


                if (levelGoal.GetNeedNum(chipId) < 1)
                {
                    _progress[chipId] = 1;
                }
                else
                {
                    _progress[chipId] += _percent[chipId];
                    if (_progress[chipId] >= 0.99f)
                        _progress[chipId] = 0.99f;
                }
            }
        }
    }
}
