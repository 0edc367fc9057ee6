/*
 * Describes each bonus formation as how many matching cells must lie to the left, right, above and
 * below the cell a chip is swapped into, plus which diagonal neighbours must also match, and tests
 * a prospective swap against those shapes. The static constructor runs every listed shape through
 * AddMatchConfig, which stores all four rotations once each, then groups them by formation type
 * and keeps only the Match3 and Match4Square groups for swap checks. CheckHasSwapMatch measures
 * the board around the target position with the direction scanners and diagonal probes, each of
 * which defers to the caller's matchFunc, and reports whether any checked shape fits. All three
 * tables are filled only in the static constructor, the first time the class is used.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// One swap shape: the minimum run of matching cells needed on each side of the target cell,
    /// counted outward from it, plus diagonal cells that must also match; a side left at 0 or a
    /// flag left false places no requirement.
    /// </summary>
    public class SwapMatchConfig
    {
        /// <summary>
        /// Cells beyond the target in each direction, at most two since the scanners stop there, so
        /// LeftMatchCount 2 with RightMatchCount 2 is a line of five with the target in the middle.
        /// </summary>
        public int LeftMatchCount = 0;
        public int RightMatchCount = 0;
        public int TopMatchCount = 0;
        public int BottomMatchCount = 0;
        /// <summary>
        /// Each corner flag asks for the single diagonal neighbour of the target on that corner,
        /// tested by the matching diagonal probe in CheckHasSwapMatch.
        /// </summary>
        public bool HasLeftTop = false;
        public bool HasRightTop = false;
        public bool HasLeftBottom = false;
        public bool HasRightBottom = false;
        public EBonusType BonusType;
        public eBonusFormationType BonusFormationType;

        public SwapMatchConfig(EBonusType bonusType, eBonusFormationType bonusFormationType)
        {
            this.BonusType = bonusType;
            this.BonusFormationType = bonusFormationType;
        }
    }

    public static class SwapMatchHelper
    {
        /// <summary>
        /// Every distinct shape in registration order, each rotation stored once; an entry whose
        /// geometry is already present is dropped, whatever its bonus type.
        /// </summary>
        public static readonly List<SwapMatchConfig> SwapMatchConfigs = new List<SwapMatchConfig>();
        /// <summary>
        /// The same shapes grouped by formation type, so each group holds all rotations of its
        /// formations.
        /// </summary>
        public static readonly Dictionary<eBonusFormationType, List<SwapMatchConfig>> SwapMatchConfigDicts = new Dictionary<eBonusFormationType, List<SwapMatchConfig>>();
        /// <summary>
        /// Only Match3 and Match4Square shapes; because CheckHasSwapMatch compares counts with
        /// &gt;=, and every longer shape listed here contains one of these, they are enough to tell
        /// whether a swap makes any match.
        /// </summary>
        public static readonly List<SwapMatchConfig> CheckSwapMatchConfigs = new List<SwapMatchConfig>();
        static SwapMatchHelper()
        {
            // Counts run from the target cell outward: two on each side plus two above is a
            // horizontal five with two more stacked on its middle, and AddMatchConfig supplies the
            // other orientations itself.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Rainbow, eBonusFormationType.Match5WithExtra2)
            {
                LeftMatchCount = 2,
                RightMatchCount = 2,
                TopMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Rainbow, eBonusFormationType.Match5)
            {
                LeftMatchCount = 2,
                RightMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            {
                LeftMatchCount = 2,
                TopMatchCount = 1,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            {
                LeftMatchCount = 2,
                RightMatchCount = 1,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            {
                LeftMatchCount = 1,
                RightMatchCount = 2,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            {
                TopMatchCount = 1,
                RightMatchCount = 2,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            {
                LeftMatchCount = 2,
                RightMatchCount = 1,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            {
                LeftMatchCount = 1,
                RightMatchCount = 2,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5L)
            {
                LeftMatchCount = 2,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5L)
            {
                RightMatchCount = 2,
                BottomMatchCount = 2,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5T)
            {
                LeftMatchCount = 1,
                RightMatchCount = 1,
                BottomMatchCount = 2,
            });
            // Rotations of this line alternate between horizontal and vertical, and AddMatchConfig
            // renames each by orientation: the first rotation, Top 1 and Bottom 2, is stored as
            // VRocket.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_HRocket, eBonusFormationType.Match4)
            {
                LeftMatchCount = 1,
                RightMatchCount = 2,
            });

            // Rotating the previous entry already produced this shape (its second step is Left 2,
            // Right 1), so this call adds nothing new.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_HRocket, eBonusFormationType.Match4)
            {
                LeftMatchCount = 2,
                RightMatchCount = 1,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            {
                TopMatchCount = 1,
                RightMatchCount = 1,
                BottomMatchCount = 1,
                HasRightBottom = true,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            {
                TopMatchCount = 1,
                LeftMatchCount = 1,
                BottomMatchCount = 1,
                HasLeftBottom = true,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            {
                RightMatchCount = 1,
                BottomMatchCount = 2,
                HasRightBottom = true,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            {
                LeftMatchCount = 1,
                BottomMatchCount = 2,
                HasLeftBottom = true,
            });

            // The plain 2x2 block: target, right neighbour, lower neighbour and the lower-right
            // diagonal.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4Square)
            {
                RightMatchCount = 1,
                BottomMatchCount = 1,
                HasRightBottom = true,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_None, eBonusFormationType.Match3) //  _
            {
                LeftMatchCount = 1,
                RightMatchCount = 1,
            });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_None, eBonusFormationType.Match3) //  |-
            {
                LeftMatchCount = 0,
                RightMatchCount = 2,
            });

            // Groups follow storage order, so each group lists its rotations in the order
            // AddMatchConfig produced them.
            for (var i = 0; i < SwapMatchConfigs.Count; ++i)
            {
                var config = SwapMatchConfigs[i];
                if (!SwapMatchConfigDicts.ContainsKey(config.BonusFormationType))
                {
                    SwapMatchConfigDicts.Add(config.BonusFormationType, new List<SwapMatchConfig>());
                }
                SwapMatchConfigDicts[config.BonusFormationType].Add(config);
            }

            // The indexer requires both groups to exist; Match3 shapes are placed before the
            // squares, so lines are tried first.
            CheckSwapMatchConfigs.AddRange(SwapMatchConfigDicts[eBonusFormationType.Match3]);
            CheckSwapMatchConfigs.AddRange(SwapMatchConfigDicts[eBonusFormationType.Match4Square]);
        }

        /// <summary>
        /// Compares geometry only, ignoring BonusType and BonusFormationType, so an identical shape
        /// from another formation also counts as present.
        /// </summary>
        private static bool hasMatchConfig(SwapMatchConfig config)
        {
            for (var i = 0; i < SwapMatchConfigs.Count; ++i)
            {
                if (
                    SwapMatchConfigs[i].LeftMatchCount == config.LeftMatchCount
                    && SwapMatchConfigs[i].RightMatchCount == config.RightMatchCount
                    && SwapMatchConfigs[i].TopMatchCount == config.TopMatchCount
                    && SwapMatchConfigs[i].BottomMatchCount == config.BottomMatchCount
                    && SwapMatchConfigs[i].HasLeftTop == config.HasLeftTop
                    && SwapMatchConfigs[i].HasRightTop == config.HasRightTop
                    && SwapMatchConfigs[i].HasLeftBottom == config.HasLeftBottom
                    && SwapMatchConfigs[i].HasRightBottom == config.HasRightBottom
                )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the four quarter turns of config, skipping any already stored. Each step maps
        /// bottom to left, right to bottom, top to right and left to top, with the corners turning
        /// the same way, so the fourth step reproduces the original values and the argument object
        /// itself is never stored. Example: Right 2 becomes Bottom 2, then Left 2, then Top 2, then
        /// Right 2 again.
        /// </summary>
        private static void AddMatchConfig(SwapMatchConfig config)
        {
            // 添加旋转后的特效类型
            for (var i = 0; i < 4; ++i)
            {
                // The initializer reads the previous config's fields before the assignment
                // replaces it, so each step rotates the prior result.
                config = new SwapMatchConfig(config.BonusType, config.BonusFormationType)
                {
                    LeftMatchCount = config.BottomMatchCount,
                    BottomMatchCount = config.RightMatchCount,
                    RightMatchCount = config.TopMatchCount,
                    TopMatchCount = config.LeftMatchCount,
                    HasLeftTop = config.HasLeftBottom,
                    HasRightTop = config.HasLeftTop,
                    HasRightBottom = config.HasRightTop,
                    HasLeftBottom = config.HasRightBottom,
                };
                if (!hasMatchConfig(config))
                {
                    // A rocket is renamed by orientation, any left count meaning horizontal; the
                    // renamed type carries into the next step, which is still a rocket type, so
                    // the check keeps applying.
                    if (config.BonusType == EBonusType.Bonus_HRocket || config.BonusType == EBonusType.Bonus_VRocket)
                    {
                        config.BonusType = config.LeftMatchCount > 0 ? EBonusType.Bonus_HRocket : EBonusType.Bonus_VRocket;
                    }
                    SwapMatchConfigs.Add(config);
                }
            }
        }

        /// <summary>
        /// Counts consecutive cells left of toPos, up to two, that matchFunc accepts for fromCell,
        /// stopping at the first refusal. The side the chip comes from counts zero, and a vertical
        /// swap leaves both horizontal sides counted. Example: toPos (3,3), fromPos (3,4) checks
        /// (2,3) then (1,3). Positions are passed without bounds checks, so matchFunc must cope
        /// with cells off the board.
        /// </summary>
        public static int GetLeftMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.X < toPosition.X)
            {
                return 0;
            }
            var count = 0;
            for (var i = toPosition.X - 1; i >= toPosition.X - 2; --i)
            {
                if (matchFunc(fromCell, new Position(i, toPosition.Y)))
                {
                    ++count;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Mirror of GetLeftMatchCount toward larger X, zero when fromPos lies to the right.
        /// </summary>
        public static int GetRightMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.X > toPosition.X)
            {
                return 0;
            }
            var count = 0;
            for (var i = toPosition.X + 1; i <= toPosition.X + 2; ++i)
            {
                if (matchFunc(fromCell, new Position(i, toPosition.Y)))
                {
                    ++count;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Up means larger Y: scans toPos.Y + 1 and + 2, and counts zero when fromPos lies above.
        /// </summary>
        public static int GetUpMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.Y > toPosition.Y)
            {
                return 0;
            }
            var count = 0;
            for (var i = toPosition.Y + 1; i <= toPosition.Y + 2; ++i)
            {
                if (matchFunc(fromCell, new Position(toPosition.X, i)))
                {
                    ++count;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Scans toPos.Y - 1 and - 2, and counts zero when fromPos lies below.
        /// </summary>
        public static int GetDownMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.Y < toPosition.Y)
            {
                return 0;
            }
            var count = 0;
            for (var i = toPosition.Y - 1; i >= toPosition.Y - 2; --i)
            {
                if (matchFunc(fromCell, new Position(toPosition.X, i)))
                {
                    ++count;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// The diagonal probes ignore fromPosition and test one cell each; this one is X - 1, Y +
        /// 1, with up as larger Y like GetUpMatchCount.
        /// </summary>
        public static bool HasLeftUpMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X - 1, toPosition.Y + 1));
        }

        public static bool HasRightUpMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X + 1, toPosition.Y + 1));

        }

        public static bool HasLeftDownMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X - 1, toPosition.Y - 1));
        }

        public static bool HasRightDownMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X + 1, toPosition.Y - 1));
        }

        /// <summary>
        /// Tests whether moving fromCell's chip into toPos would complete a checked shape; only
        /// that half of the swap is examined, not toCell's chip arriving at fromPos.
        /// </summary>
        public static bool CheckHasSwapMatch(Cell fromCell, Position fromPos, Cell toCell, Position toPos, Func<Cell, Position, bool> matchFunc)
        {
            if (fromCell == null || toCell == null)
            {
                return false;
            }
            // The moving cell needs matchable and swappable chips and no BlockSwap flag.
            if (!fromCell.HasMatchChips || !fromCell.HasSwapChips || fromCell.HasFlag(eCellFlag.BlockSwap))
            {
                return false;
            }
            // The target may lack default-layer chips, but if it has any they must be swappable.
            if ((toCell.HasDefaultLayerChips && !toCell.HasSwapChips) || toCell.HasFlag(eCellFlag.BlockSwap))
            {
                return false;
            }
            // Each count is capped at two and is zero on the side fromPos lies on.
            var leftCount = GetLeftMatchCount(fromCell, fromPos, toPos, matchFunc);
            var rightCount = GetRightMatchCount(fromCell, fromPos, toPos, matchFunc);
            var topCount = GetUpMatchCount(fromCell, fromPos, toPos, matchFunc);
            var bottomCount = GetDownMatchCount(fromCell, fromPos, toPos, matchFunc);

            var leftHasUp = HasLeftUpMatch(fromCell, fromPos, toPos, matchFunc);
            var rightHasUp = HasRightUpMatch(fromCell, fromPos, toPos, matchFunc);

            var leftHasDown = HasLeftDownMatch(fromCell, fromPos, toPos, matchFunc);
            var rightHasDown = HasRightDownMatch(fromCell, fromPos, toPos, matchFunc);

            // Counts only have to reach a shape's minimums, and a corner is tested only when its
            // flag is set. Example: moving from (3,4) into (3,3) with (4,3), (3,2) and (4,2)
            // matching gives right 1, down 1 and the lower-right diagonal, which fits the
            // Match4Square shape.
            for (var i = 0; i < CheckSwapMatchConfigs.Count; ++i)
            {
                var config = CheckSwapMatchConfigs[i];

                if
                (
                    (
                        (leftCount >= config.LeftMatchCount)
                        && (rightCount >= config.RightMatchCount)   
                        && (topCount >= config.TopMatchCount)
                        && (bottomCount >= config.BottomMatchCount)
                    )
                )
                {
                    if (config.HasLeftTop)
                    {
                        if (!leftHasUp)
                        {
                            continue;
                        }
                    }
                    if (config.HasRightTop)
                    {
                        if (!rightHasUp)
                        {
                            continue;
                        }
                    }
                    if (config.HasLeftBottom)
                    {
                        if (!leftHasDown)
                        {
                            continue;
                        }
                    }
                    if (config.HasRightBottom)
                    {
                        if (!rightHasDown)
                        {
                            continue;
                        }
                    }
                    return true;
                }
            }

            // No checked shape fits around toPos.
            return false;
        }

    }
}
