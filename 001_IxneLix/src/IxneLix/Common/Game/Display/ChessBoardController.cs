/*
 * Plays the board's entrance and exit as a wave that spreads out from a random cell. GetPossList
 * groups board positions into rings by breadth-first distance from a randomly picked start. Start
 * and End walk those rings and schedule one vp_Timer per ring, so ring i begins
 * Match3Config.GameCellIntervalFrame × i frames in. Start first hides every display object tied to
 * each position at once, and its timers then show and fade those objects in, while End only fades
 * them out. Each method schedules one more timer that runs the caller's callback after the last
 * ring has had its turn. Both read the level, the display content and the chip-set controllers
 * from shared singletons, which must exist when either is called.
 */
using DG.Tweening;
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class ChessBoardController
    {
        /// <summary>
        /// Breadth-first flood from a random start position. Each list in the result holds the
        /// positions first reached one Position.Neighbors step further out than the previous list.
        /// For example, starting at (3,4), list 0 is [(3,4)], list 1 holds its in-bounds
        /// neighbours, and list 2 holds their unvisited in-bounds neighbours. Positions are only
        /// bounds-tested, not checked for holding a cell, so rings can include empty spots.
        /// </summary>
        private static List<List<Position>> GetPossList()
        {
            List<List<Position>> poss = new List<List<Position>>();
            var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            // Random.Range with int arguments excludes its upper bound, so the +1 lets MaxPos
            // itself be picked.
            int xx = UnityEngine.Random.Range(chessBoard.MinPos.X, chessBoard.MaxPos.X + 1);
            int yy = UnityEngine.Random.Range(chessBoard.MinPos.Y, chessBoard.MaxPos.Y + 1);
            List<Position> Tmp = new List<Position>() { new Position(xx, yy) };
            // record holds every position already queued. Checking it keeps each position in
            // exactly one ring and stops revisits, so the loop ends once a ring adds no new
            // positions.
            List<Position> record = new List<Position>() { new Position(xx, yy) };
            while (Tmp.Count > 0)
            {
                // The current frontier is stored as a finished ring before the next one is built
                // from its neighbours.
                poss.Add(Tmp);
                List<Position> cur_neibors = Tmp;
                Tmp = new List<Position>();
                for (int i = 0; i < cur_neibors.Count; i++)
                {
                    var neibors = cur_neibors[i].Neighbors;
                    for (int j = 0; j < neibors.Length; j++)
                    {
                        if (!record.Contains(neibors[j]))
                        {
                            // Neighbours that fail this bounds test are dropped and never
                            // recorded.
                            if (neibors[j].X >= chessBoard.MinPos.X && neibors[j].Y >= chessBoard.MinPos.Y && neibors[j].X <= chessBoard.MaxPos.X + 1 && neibors[j].Y <= chessBoard.MaxPos.Y + 1)
                            {
                                Tmp.Add(neibors[j]);
                                record.Add(neibors[j]);
                            }
                        }
                    }
                }
            }

            return poss;
        }

        /// <summary>
        /// Decides whether Start pops a chip in from Match3Config.GameChipFromScale to full size.
        /// Three kinds of chip only fade and do not scale: chips whose ChipId has a chip-set
        /// controller, path chips, and chips in a cell that also holds a jelly chip. Every other
        /// chip also scales.
        /// </summary>
        private static bool NeedScaleAnimation(ICellChip chip)
        {
            if (GameSingletonBase<LevelDisplayController>.Inst.ChipSetControllers.ContainsKey(chip.ChipId))
            {
                return false;
            }
            else if (chip is ChipPathBase)
            {
                return false;
            }
            else if (chip.Cell.HasChipType(EChipType.CT_Jelly))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Board entrance; callbck may be null. Everything is hidden synchronously here, before any
        /// timer fires, so rings the wave has not yet reached stay invisible until their turn.
        /// </summary>
        public static void Start(System.Action callbck)
        {
            var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            var poss = GetPossList();
            for (int i = 0; i < poss.Count; i++)
            {
                var poss_grp = poss[i];
                for (int j = 0; j < poss_grp.Count; j++)
                {
                    // Several objects are hidden per position: the cell background, its attached
                    // DisplayChips (portals, special birth points), the edge piece at this corner,
                    // each chip-set controller's edge chip, and every chip in the cell. Missing
                    // ones are skipped.
                    DisplayCell dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetCellObj(poss_grp[j]);
                    if (dc != null)
                    {
                        dc.HideChip();
                        for (int k = 0; k < dc.DisplayChips.Count; k++)
                        {
                            dc.DisplayChips[k].HideChip();
                        }
                    }

                    DisplayCell edge = SingletonDestroyOnLoad<DisplayContent>.Inst.GetCellEdgeObj(poss_grp[j]);
                    if (edge != null)
                    {
                        edge.HideChip();
                    }

                    foreach (var v in GameSingletonBase<LevelDisplayController>.Inst.ChipSetControllers)
                    {
                        DisplayChip edge_chip = v.Value.GetEdgeDisplayChip(poss_grp[j]);
                        if (edge_chip != null)
                        {
                            edge_chip.HideChip();
                        }
                    }

                    Cell cell = chessBoard.GetCell(poss_grp[j], true);
                    if (cell != null)
                    {
                        for (int k = 0; k < cell.Chips.Length; k++)
                        {
                            DisplayChip dch = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cell.Chips[k]);
                            if (dch != null)
                            {
                                dch.HideChip();
                            }

                            // Conveyor belts carry their own portal displays, which are hidden
                            // together with the belt.
                            if (dch is DisplayConveyorBelt)
                            {
                                var belt = dch as DisplayConveyorBelt;
                                if (belt.DisplayPortalIn != null)
                                {
                                    belt.DisplayPortalIn.HideChip();
                                }
                                if (belt.DisplayPortalOut != null)
                                {
                                    belt.DisplayPortalOut.HideChip();
                                }
                            }
                        }
                    }
                }

                // Ring i starts GameCellIntervalFrame × i frames from now. With an interval of 2,
                // ring 0 starts at once and ring 3 after 6 frames. FrameToTime turns the frame
                // count into the delay vp_Timer takes.
                int frame = Match3Config.GameCellIntervalFrame * i;

                vp_Timer.Handle h = new vp_Timer.Handle();
                // poss_grp is declared inside the loop body, so each closure captures its own ring
                // rather than the last one.
                vp_Timer.In(GameSingletonBase<FrameSchedule>.Inst.FrameToTime(frame), new vp_Timer.Callback((float dt) =>
                {
                    for (int j = 0; j < poss_grp.Count; j++)
                    {
                        DisplayCell dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetCellObj(poss_grp[j]);
                        if (dc != null)
                        {
                            dc.ShowChip();
                            dc.FadeIn(Match3Config.GameCellFadeTime);
                            for (int k = 0; k < dc.DisplayChips.Count; k++)
                            {
                                dc.DisplayChips[k].ShowChip();
                                dc.DisplayChips[k].FadeIn(Match3Config.GameCellFadeTime);
                            }
   
                        }

                        DisplayCell edge = SingletonDestroyOnLoad<DisplayContent>.Inst.GetCellEdgeObj(poss_grp[j]);
                        if (edge != null)
                        {
                            edge.ShowChip();
                            edge.FadeIn(Match3Config.GameCellFadeTime);
                        }

                        foreach (var v in GameSingletonBase<LevelDisplayController>.Inst.ChipSetControllers)
                        {
                            DisplayChip edge_chip = v.Value.GetEdgeDisplayChip(poss_grp[j]);
                            if (edge_chip != null)
                            {
                                edge_chip.ShowChip();
                                edge_chip.FadeIn(Match3Config.GameCellFadeTime);
                            }
                        }

                        Cell cell = chessBoard.GetCell(poss_grp[j], true);
                        if (cell != null)
                        {
                            for (int k = 0; k < cell.Chips.Length; k++)
                            {
                                DisplayChip dch = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cell.Chips[k]);
                                if (dch != null)
                                {
                                    dch.ShowChip();
                                    dch.FadeIn(Match3Config.GameCellFadeTime);

                                    // Scale is forced to the start size before the DOTween tween,
                                    // so the pop-in always runs from GameChipFromScale up to 1
                                    // with an InOutBack ease.
                                    if (NeedScaleAnimation(cell.Chips[k]))
                                    {
                                        dch.transform.localScale = Vector3.one * Match3Config.GameChipFromScale;
                                        dch.transform.DOScale(1f, Match3Config.GameCellFadeTime).SetEase(Ease.InOutBack);
                                    }

                                    if (dch is DisplayConveyorBelt)
                                    {
                                        var belt = dch as DisplayConveyorBelt;
                                        if (belt.DisplayPortalIn != null)
                                        {
                                            belt.DisplayPortalIn.ShowChip();
                                            belt.DisplayPortalIn.FadeIn(Match3Config.GameCellFadeTime);
                                        }
                                        if (belt.DisplayPortalOut != null)
                                        {
                                            belt.DisplayPortalOut.ShowChip();
                                            belt.DisplayPortalOut.FadeIn(Match3Config.GameCellFadeTime);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The timer cancels its own handle once its ring has been shown.
                    h.Cancel();
                }), h);
            }

            {
                vp_Timer.Handle h = new vp_Timer.Handle();
                // The last ring starts at (Count − 1) × interval frames. Waiting Count × interval
                // frames plus GameCellFadeTime puts the callback after that ring's fade has had
                // its full duration. For example, with 5 rings and an interval of 2, the callback
                // comes at the time of 10 frames plus the fade time.
                vp_Timer.In(GameSingletonBase<FrameSchedule>.Inst.FrameToTime(poss.Count * Match3Config.GameCellIntervalFrame) + Match3Config.GameCellFadeTime, new vp_Timer.Callback((float dt) =>
                {
                    if (callbck != null)
                    {
                        callbck();
                    }

                    h.Cancel();
                }), h);
            }
        }

        /// <summary>
        /// Board exit, using the same ring order and per-ring timing as Start, but nothing is
        /// hidden first and nothing scales: each ring's timer only fades its objects out.
        /// GetPossList picks a fresh random start, so this wave need not begin where Start's did.
        /// </summary>
        public static void End(System.Action callbck)
        {
            var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            var poss = GetPossList();
            for (int i = 0; i < poss.Count; i++)
            {
                var poss_grp = poss[i];
                int frame = Match3Config.GameCellIntervalFrame * i;

                vp_Timer.Handle h = new vp_Timer.Handle();
                vp_Timer.In(GameSingletonBase<FrameSchedule>.Inst.FrameToTime(frame), new vp_Timer.Callback((float dt) =>
                {
                    for (int j = 0; j < poss_grp.Count; j++)
                    {
                        DisplayCell dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetCellObj(poss_grp[j]);
                        if (dc != null)
                        {
                            dc.FadeOut(Match3Config.GameCellFadeTime);
                            for (int k = 0; k < dc.DisplayChips.Count; k++)
                            {

                                dc.DisplayChips[k].FadeOut(Match3Config.GameCellFadeTime);

                            }
                        }

                        DisplayCell edge = SingletonDestroyOnLoad<DisplayContent>.Inst.GetCellEdgeObj(poss_grp[j]);
                        if (edge != null)
                        {
                            edge.FadeOut(Match3Config.GameCellFadeTime);
                        }

                        foreach (var v in GameSingletonBase<LevelDisplayController>.Inst.ChipSetControllers)
                        {
                            DisplayChip edge_chip = v.Value.GetEdgeDisplayChip(poss_grp[j]);
                            if (edge_chip != null)
                            {
                                edge_chip.FadeOut(Match3Config.GameCellFadeTime);
                              }
                        }

                        Cell cell = chessBoard.GetCell(poss_grp[j], true);
                        if (cell != null)
                        {
                            for (int k = 0; k < cell.Chips.Length; k++)
                            {
                                DisplayChip dch = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cell.Chips[k]);
                                if (dch != null)
                                {
                                    dch.FadeOut(Match3Config.GameCellFadeTime);
                                }

                                if (dch is DisplayConveyorBelt)
                                {
                                    var belt = dch as DisplayConveyorBelt;
                                    if (belt.DisplayPortalIn != null)
                                    {
                                        belt.DisplayPortalIn.FadeOut(Match3Config.GameCellFadeTime);
                                    }
                                    if (belt.DisplayPortalOut != null)
                                    {
                                        belt.DisplayPortalOut.FadeOut(Match3Config.GameCellFadeTime);
                                    }
                                }
                            }
                        }
                    }

                    h.Cancel();
                }), h);
            }

            {
                vp_Timer.Handle h = new vp_Timer.Handle();
                // The callback is due after poss.Count × GameCellIntervalFrame frames with no fade
                // time added. It therefore fires one interval after the last ring begins its fade.
                vp_Timer.In(GameSingletonBase<FrameSchedule>.Inst.FrameToTime(poss.Count * Match3Config.GameCellIntervalFrame), new vp_Timer.Callback((float dt) =>
                {
                    if (callbck != null)
                    {
                        callbck();
                    }

                    h.Cancel();
                }), h);
            }
        }
    }
}
