/*
 * A henhouse charges up through damage, and when its grade reaches the data's block grade it
 * spawns its birth-pattern chips onto random color cells. The pattern is looked up once at
 * construction, by pattern id, in the level's henhouse pattern group. Each henhouse registers its
 * own obstacle handler, which acts only while the henhouse is inside the camera view. Damage never
 * destroys a henhouse: it only raises the grade, and hammer damage runs the handler at once.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipHenhouse : ChipBase
    {
        public int MaxGrade { get; private set; }

        private List<PBChipInfo> _birthChips;

        public ChipHenhouse(PBChip data, int grade, uint patternId)
            : base(data, grade, patternId)
        {
            MaxGrade = (int)Data.block_grade;
            InitBirthChips(patternId);
            SingletonDestroyOnLoad<FSMManager>.Inst.AddObstaclesHandle(OnHandle, ChipId);
        }

        /// <summary>
        /// Only the first pattern group with the henhouse birth type is searched. If no pattern id
        /// matches, _birthChips stays null and BirthChips does nothing.
        /// </summary>
        private void InitBirthChips(uint patternId)
        {
            List<PBBirthPatternGroup> list = GameSingletonBase<LevelController>.Inst.Level.Data.pattern_group;
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].birth_type == EChipType.CT_Henhouse)
                {
                    List<PBBirthPattern> birthList = list[i].birth_pattern;
                    for (int j = 0; j < birthList.Count; ++j)
                    {
                        if (birthList[j].pattern_id == patternId)
                        {
                            _birthChips = birthList[j].chips;
                            break;
                        }
                    }
                    break;
                }
            }
        }

        public List<PBChipInfo> GetBirthChipInfos()
        {
            return _birthChips;
        }

        /// <summary>
        /// A target must be Filled or Paused, unlocked for falling, swap and match, and topped by a
        /// color chip whose id differs from the chip to spawn.
        /// </summary>
        private bool IsCanBirth(Cell cell, uint birthChipId)
        {
            if (cell.State != eCellState.Filled && cell.State != eCellState.Pause)
            {
                return false;
            }

            if (cell.LockFalling || cell.LockSwap || cell.LockMatch)
            {
                return false;
            }

            if (cell.HasDestroyableChips && cell.FirstDestroyableChip.ChipType == EChipType.CT_Color)
            {
                //颜色相同
                if (cell.FirstDestroyableChip.ChipId == birthChipId)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        private bool OnHandle()
        {
            if (!GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Camera.ContainPos(Cell.Pos))
            {
                return false;
            }

            if (Grade >= MaxGrade)
            {
                BirthChips();
                // The grade reset and its update event wait HenhouseSpawnFrame, the same delay the
                // spawned chips wait.
                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    Grade = 0;
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellHenhouseUpdateGrade(this);
                }, Match3Config.HenhouseSpawnFrame);
                return true;
            }
            return false;
        }

        private void BirthChips()
        {
            if (_birthChips == null)
            {
                return;
            }
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            Cell[] cells = board.Cells;
            int cellCount = cells.Length;
            for (int i = 0; i < _birthChips.Count; ++i)
            {
                // Each birth chip scans all cells once from a random start and wraps around; for
                // example, with 50 cells and start 48 it checks 48, 49, 0, 1 and so on. A chip
                // that finds no cell ends the whole spawn, so later entries are not tried.
                int index = (int)GameSingletonBase<LevelController>.Inst.Random.NextInt((uint)cellCount);
                bool finish = false;
                for (int j = 0; j < cellCount; ++j)
                {
                    Cell cell = cells[(index + j) % cellCount];
                    if (IsCanBirth(cell, _birthChips[i].chip_id))
                    {
                        // The henhouse cell locks the target for falling, swap and match until the
                        // delayed swap. These locks also stop IsCanBirth from picking the same
                        // cell for a later entry.
                        cell.LockFallingBy(Cell as Cell);
                        cell.LockSwapBy(Cell as Cell);
                        cell.LockMatchBy(Cell as Cell);

                        PBChip data = SingletonBase<PBChipsManager>.GetInstance().GetChipData(_birthChips[i].chip_id);
                        int grade = (int)_birthChips[i].grade;
                        ICellChip replaceChip = cell.FirstDestroyableChip;
                        ICellChip newChip = ChipFactory.New(data, grade);

                        SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellHenhouseBirthChip(
                            this, newChip, replaceChip, GameSingletonBase<FrameSchedule>.Inst.FrameCount, Match3Config.HenhouseSpawnFrame);

                        GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                        {
                            cell.UnLockFallingBy(Cell as Cell);
                            cell.UnLockSwapBy(Cell as Cell);
                            cell.UnLockMatchBy(Cell as Cell);

                            replaceChip.Destroy(new CellDestroyParam(eCellDestroyType.Other, false)
                            {
                                DamageUnder = false,
                            });
                            cell.AddChip(newChip);
                        }, Match3Config.HenhouseSpawnFrame);
                        break;
                    }
                    else
                    {
                        if (j == cellCount - 1)
                            finish = true;
                    }
                }
                if (finish)
                    break;
            }
        }

        /// <summary>
        /// Returns 0 and never marks the chip destroyed. The grade can climb past MaxGrade, which
        /// OnHandle treats the same as reaching it.
        /// </summary>
        protected override int OnDamage(ICellDestroyParam param, ICell fromCell = null)
        {
            Grade++;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellHenhouseUpdateGrade(this);

            if (param.DestroyType == eCellDestroyType.DestroyByHammer)
            {
                OnHandle();
            }

            return 0;
        }
    }
}
