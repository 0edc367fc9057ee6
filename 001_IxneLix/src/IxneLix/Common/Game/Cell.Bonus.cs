/*
 * Firing the bonus chip a cell holds. The chip itself goes with a TriggerBonus hit, then its area
 * is hit with the bonus's own destroy type: rockets sweep the row or column to the board's edge,
 * a bomb hits the square around it (two rings when big), the rainbow hits every chip of the colour
 * GetRainbowSelectChipId picks, and the kite hits its four neighbours and the cell KiteTargets
 * chooses. A bonus reached by another bonus fires in turn instead of being destroyed, and the
 * trigger list records the chain that set it off.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;

namespace IxneLix.Common.Game
{
    public partial class Cell
    {
        /// <summary>
        /// Fires this cell's bonus once, starting a new BonusTriggerList when none is passed. It
        /// returns at once if the cell has no bonus or is already firing, so a bonus hit again
        /// during its own firing does not run twice.
        /// </summary>
        public void TriggerBonus(BonusTriggerParam param, BonusTriggerList list = null)
        {
            if (list == null)
            {
                list = new BonusTriggerList();
            }
            var bonusType = GetChipBonusType();
            if (bonusType == EBonusType.Bonus_None || IsTriggeringBonus)
            {
                return;
            }
            // Set before the area is hit, so any hit that reaches this cell during firing gets a
            // plain destroy in HitByBonus instead of a second firing. It is cleared only after
            // FireBonus returns.
            IsTriggeringBonus = true;
            ((ChessBoard)Container).OnBonusTriggered(bonusType);
            var bonusChip = GetChipByType(EChipType.CT_Bonus);
            if (param.DestroySelf)
            {
                // The whole cell takes a TriggerBonus destroy. The protect frame is 0 when
                // NoneCellDestroyProtectFrame is set, otherwise the configured value.
                Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus, param.NoneCellDestroyProtectFrame ? 0 : Match3Config.CellDestroyProtectFrame, this), true);
            }
            else
            {
                // Only the bonus chip leaves the cell; anything else in it stays.
                RemoveChip(bonusChip);
            }
            // bonusType was read before the chip went, so FireBonus still knows which bonus to
            // play.
            FireBonus(bonusType, param, list);
            IsTriggeringBonus = false;
            // HitByBonus passes false for both unlock flags, so a bonus set off by another one
            // leaves its cell's falling and swap locks as they are.
            if (param.UnLockFalling)
            {
                UnLockFallingBy(this);
            }
            if (param.UnLockSwap)
            {
                UnLockSwapBy(this);
            }
        }

        /// <summary>
        /// Hits the area of a bonus of the given type as if it stood in this cell.
        /// </summary>
        public void FireBonus(EBonusType bonusType, BonusTriggerParam param, BonusTriggerList list)
        {
            // Each case raises its display event and adds this cell to the trigger list under its
            // own trigger type before hitting anything, so every hit from here carries that entry.
            // A type with no case does nothing.
            var bonusLogic = SingletonDestroyOnLoad<BonusLogicDelegate>.Inst;
            switch (bonusType)
            {
                case EBonusType.Bonus_HRocket:
                    bonusLogic.RaiseBonusHRoketFire(this);
                    TriggerHRocketEffect(param, list.Add(this, eBonusTriggerType.HRocket));
                    break;
                case EBonusType.Bonus_VRocket:
                    bonusLogic.RaiseBonusVRoketFire(this);
                    TriggerVRocketEffect(param, list.Add(this, eBonusTriggerType.VRocket));
                    break;
                case EBonusType.Bonus_Bomb:
                {
                    // Radius 1 gives the 3x3 square, up to 8 other cells. Radius 2 gives the 5x5
                    // square, up to 24, less positions where GetCell returns null.
                    int radius = param.IsBombBigExplode ? 2 : 1;
                    var cells = new List<Cell>();
                    for (int x = Pos.X - radius; x <= Pos.X + radius; x++)
                    {
                        for (int y = Pos.Y - radius; y <= Pos.Y + radius; y++)
                        {
                            var cell = Container.GetCell(new Position(x, y), true);
                            // The bomb's own cell is skipped, because TriggerBonus has already
                            // destroyed it or taken its chip.
                            if (cell != null && cell != this)
                            {
                                cells.Add(cell);
                            }
                        }
                    }
                    bonusLogic.RaiseBonusBombFire(this, cells.ToArray(), param.IsBombBigExplode);
                    list.Add(this, eBonusTriggerType.Bomb);
                    for (int i = 0; i < cells.Count; i++)
                    {
                        HitByBonus(cells[i], eCellDestroyType.DestroyByBomb, Match3Config.CellDestroyByBombProtectFrame, list);
                    }
                    // After all hits, the bomb cell itself is reported as destroyed by bomb.
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellDestroyByBonus(this, eCellDestroyType.DestroyByBomb);
                    break;
                }
                case EBonusType.Bonus_Rainbow:
                {
                    uint chipId;
                    var cells = new List<Cell>();
                    // When no chip id is picked, cells stays empty. The fire event still goes out,
                    // but with no targets, and nothing is hit.
                    if (GetRainbowSelectChipId(out chipId))
                    {
                        cells = GetCellsOfChip(chipId);
                    }
                    bonusLogic.RaiseBonusRainbowFire(this, cells.ToArray());
                    list.Add(this, eBonusTriggerType.Rainbow);
                    for (int i = 0; i < cells.Count; i++)
                    {
                        HitByBonus(cells[i], eCellDestroyType.DestroyByRainbow, Match3Config.CellDestroyProtectFrame, list);
                    }
                    break;
                }
                case EBonusType.Bonus_Kite:
                {
                    bonusLogic.RaiseBonusKiteFire(this);
                    list.Add(this, eBonusTriggerType.Kite);
                    var neighbors = Pos.Neighbors;
                    for (int i = 0; i < neighbors.Length; i++)
                    {
                        var cell = Container.GetCell(neighbors[i], true);
                        // A neighbour the wall check blocks from this cell is not hit.
                        if (cell != null && !IsPreStraightCellBlockByWall(this, cell))
                        {
                            HitByBonus(cell, eCellDestroyType.DestroyByKite, Match3Config.CellDestroyByKiteBonusProtectFrame, list);
                        }
                    }
                    var target = GetKiteTarget();
                    if (target != null)
                    {
                        // Its flight path: up from the kite, turning toward the target's side (FlyingKite flies along it).
                        var display = GameSingletonBase<LevelDisplayController>.Inst;
                        // The last argument is 15 when the target has a smaller X than the kite
                        // and -15 otherwise. Together with half a cell size, it shapes the curve
                        // GetVectors returns.
                        var vectors = FlyingKite.GetVectors(display.GetPos(this), display.GetPos(target), display.CellSize / 2, target.Pos.X < Pos.X ? 15 : -15);
                        bonusLogic.RaiseBonusKiteFly(this, target, GameSingletonBase<FrameSchedule>.Inst.FrameCount, Match3Config.KiteFlyMinNeedFrame, eFlyKiteType.Kite, vectors.ToArray(), false);
                        // Unlike the neighbour hits, the flight hit takes list.Clone() with a
                        // KiteFly entry added. Its chain records that the hit came by the kite's
                        // flight.
                        HitByBonus(target, eCellDestroyType.DestroyByKiteFly, Match3Config.CellDestroyByKiteBonusProtectFrame, list.Clone().Add(this, eBonusTriggerType.KiteFly));
                    }
                    // Raised only after the neighbour hits and the flight hit have been made.
                    bonusLogic.RaiseBonusKiteFireEnd(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Scans every cell of the board and keeps those whose FirstMatchChip has chipId. It skips
        /// this cell, cells without a match chip, and cells flagged BlockRainbowSelect. The result
        /// may be empty.
        /// </summary>
        private List<Cell> GetCellsOfChip(uint chipId)
        {
            var result = new List<Cell>();
            var cells = Container.Cells;
            for (int i = 0; i < cells.Length; i++)
            {
                var chip = cells[i].FirstMatchChip;
                if (cells[i] != this && chip != null && chip.ChipId == chipId && !cells[i].HasFlag(eCellFlag.BlockRainbowSelect))
                {
                    result.Add(cells[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// The kite's landing cell by the KiteTargets rules: a goal first, any target otherwise.
        /// </summary>
        private Cell GetKiteTarget()
        {
            // With no KiteTargets there is no target, so the kite only hits its neighbours.
            var kiteTargets = GameSingletonBase<LevelController>.Inst.KiteTargets;
            if (kiteTargets == null)
            {
                return null;
            }
            var candidates = new List<KiteTargetCell>();
            var cells = Container.Cells;
            for (int i = 0; i < cells.Length; i++)
            {
                // Candidates are all other cells with destroyable chips and no DestroyProtect
                // flag.
                if (cells[i] != this && cells[i].HasDestroyableChips && !cells[i].HasFlag(eCellFlag.DestroyProtect))
                {
                    candidates.Add(new KiteTargetCell(cells[i]));
                }
            }
            var upCells = new Dictionary<ICell, bool>();
            var target = kiteTargets.GetTargetCell(candidates, upCells, true);
            // Both calls share the same candidates and the same upCells dictionary, so whatever
            // the first call records in upCells is seen by the second. The second call runs only
            // if the first returns null.
            return target ?? kiteTargets.GetTargetCell(candidates, upCells, false);
        }

        /// <summary>
        /// A bonus hit: a bonus chip in the hit cell fires, anything else takes the hit.
        /// </summary>
        private void HitByBonus(Cell cell, eCellDestroyType destroyType, int protectFrame, BonusTriggerList list)
        {
            // A bonus fires only if it is neither already firing nor swap-locked. Otherwise it is
            // destroyed like any other cell. The chained firing gets a cloned list, and both
            // unlock flags are false.
            if (cell.GetChipBonusType() != EBonusType.Bonus_None && !cell.IsTriggeringBonus && !cell.LockSwap)
            {
                cell.TriggerBonus(new BonusTriggerParam { UnLockFalling = false, UnLockSwap = false }, list.Clone());
                return;
            }
            // The destroy names this cell as its source and carries the caller's destroy type and
            // protect frames.
            cell.Destroy(new CellDestroyParam(destroyType, protectFrame, this));
        }

        /// <summary>
        /// Collects and locks the row on both sides and raises the row effect at this cell. It then
        /// hits both sides in one TriggerRocket call as horizontal.
        /// </summary>
        public void TriggerHRocketEffect(BonusTriggerParam param, BonusTriggerList list)
        {
            List<Cell> leftCells, rightCells;
            List<Position> leftPoses, rightPoses;
            LockHRocket(out leftCells, out leftPoses, out rightCells, out rightPoses, param.RocketIncludeSelf);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusHRoketEffect(Pos);
            TriggerRocket(leftCells, leftPoses, rightCells, rightPoses, param, list, true);
        }

        /// <summary>
        /// Same as the row version, but for the column: up is +Y and down is -Y in board
        /// coordinates.
        /// </summary>
        public void TriggerVRocketEffect(BonusTriggerParam param, BonusTriggerList list)
        {
            List<Cell> upCells, downCells;
            List<Position> upPoses, downPoses;
            LockVRocket(out upCells, out upPoses, out downCells, out downPoses, param.RocketIncludeSelf);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusVRoketEffect(Pos);
            TriggerRocket(upCells, upPoses, downCells, downPoses, param, list, false);
        }

        /// <summary>
        /// One missile from this cell toward side (both ways along that line when bothSides).
        /// </summary>
        public void TriggerRocketEffect(BonusTriggerParam param, BonusTriggerList list, bool bothSides, ESide side, string rocketType)
        {
            // Left or Right means a row missile; any other side means a column missile.
            bool horizontal = side == ESide.Side_Left || side == ESide.Side_Right;
            List<Cell> cells1, cells2;
            List<Position> poses1, poses2;
            if (horizontal)
            {
                LockHRocket(out cells1, out poses1, out cells2, out poses2, param.RocketIncludeSelf);
            }
            else
            {
                LockVRocket(out cells1, out poses1, out cells2, out poses2, param.RocketIncludeSelf);
            }
            if (!bothSides)
            {
                // cells1 runs left/up, cells2 right/down: release and drop the other way.
                bool keepFirst = side == ESide.Side_Left || side == ESide.Side_Top;
                // For example, side Right with bothSides false keeps cells2 and drops the left
                // list. Its positions list is emptied too, so that side is left out entirely.
                var dropped = keepFirst ? cells2 : cells1;
                for (int i = 0; i < dropped.Count; i++)
                {
                    // CollectLine already locked these cells against falling by this cell.
                    // TriggerRocket will never reach them, so they must be released here or they
                    // stay locked.
                    dropped[i].UnLockFallingBy(this);
                }
                dropped.Clear();
                (keepFirst ? poses2 : poses1).Clear();
            }
            var missile = new RocketMissile(side, Match3Config.RocketHitIntervalFrame);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRocketMissileSpawn(Pos, missile, rocketType);
            // TriggerRocket hits every remaining listed cell within this call.
            TriggerRocket(cells1, poses1, cells2, poses2, param, list, horizontal);
        }

        /// <summary>
        /// The left list starts at this cell when includeSelf is set, and the right list never
        /// does, so this cell appears in at most one list.
        /// </summary>
        public void LockHRocket(out List<Cell> leftCells, out List<Position> leftPoses, out List<Cell> rightCells, out List<Position> rightPoses, bool includeSelf)
        {
            CollectLine(-1, 0, includeSelf, out leftCells, out leftPoses);
            CollectLine(1, 0, false, out rightCells, out rightPoses);
        }

        public void LockVRocket(out List<Cell> upCells, out List<Position> upPoses, out List<Cell> downCells, out List<Position> downPoses, bool includeSelf)
        {
            // Up steps by +1 in Y and down by -1.
            CollectLine(0, 1, includeSelf, out upCells, out upPoses);
            CollectLine(0, -1, false, out downCells, out downPoses);
        }

        /// <summary>
        /// The cells from here to the edge of the active area in one direction, each locked
        /// against falling by this cell until the rocket reaches it.
        /// </summary>
        private void CollectLine(int dx, int dy, bool includeSelf, out List<Cell> cells, out List<Position> poses)
        {
            // Steps by (dx, dy) while inside MinPos..MaxPos inclusive. Every position in range
            // goes into poses, even where GetCell returns null, but only existing cells are locked
            // and listed, so poses can outnumber cells. For example, at X=2 with MinPos.X 0, dx -1
            // and includeSelf false, the positions are X=1 then X=0.
            cells = new List<Cell>();
            poses = new List<Position>();
            var min = Container.MinPos;
            var max = Container.MaxPos;
            var pos = includeSelf ? Pos : new Position(Pos.X + dx, Pos.Y + dy);
            while (pos.X >= min.X && pos.X <= max.X && pos.Y >= min.Y && pos.Y <= max.Y)
            {
                var cell = Container.GetCell(pos, true);
                poses.Add(pos);
                if (cell != null)
                {
                    // Each lock taken here must be released by UnLockFallingBy(this), in
                    // TriggerRocket or in TriggerRocketEffect.
                    cell.LockFallingBy(this);
                    cells.Add(cell);
                }
                pos = new Position(pos.X + dx, pos.Y + dy);
            }
        }

        public void TriggerRocket(List<Cell> cells1, List<Position> poses1, List<Cell> cells2, List<Position> poses2, BonusTriggerParam param, BonusTriggerList list, bool isHorizontal = true)
        {
            var destroyType = isHorizontal ? eCellDestroyType.DestroyByHRocket : eCellDestroyType.DestroyByVRocket;
            var cellLogic = SingletonDestroyOnLoad<CellLogicDelegate>.Inst;
            // Both sides are merged into one list, first side first, and hit in that order.
            var all = new List<Cell>(cells1);
            all.AddRange(cells2);
            for (int i = 0; i < all.Count; i++)
            {
                var cell = all[i];
                // Each cell is released from this cell's falling lock before it is hit.
                cell.UnLockFallingBy(this);
                cellLogic.RaiseCellRocketAffect(cell, Pos);
                // When includeSelf put this cell in the line, it is destroyed directly with the
                // rocket's destroy type. Going through HitByBonus could set off its own bonus.
                if (cell == this)
                {
                    Destroy(new CellDestroyParam(destroyType, Match3Config.CellDestroyProtectFrame, this), true);
                }
                else
                {
                    // Every other cell goes through HitByBonus: a bonus there fires, and anything
                    // else is destroyed, all with the same list.
                    HitByBonus(cell, destroyType, Match3Config.CellDestroyProtectFrame, list);
                }
            }
        }
    }
}
