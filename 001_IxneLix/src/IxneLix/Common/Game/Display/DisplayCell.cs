/*
 * Builds and animates the board's tile backgrounds. Initialize spawns one checkered tile per
 * existing cell, plus an edge piece at each grid corner where some but not all of the four
 * touching cells exist. It registers both with DisplayContent by position. Each tile keeps its
 * Spine animation frozen except while fading. On start, a tile adds its portal and special birth
 * point displays to DisplayChips, so ChessBoardController shows and fades them together with the
 * tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayCell : DisplayChip
    {
        [NonSerialized]
        public ICell CellOwner;

        [NonSerialized]
        public Position Pos;

        /// <summary>
        /// Extra display objects created in OnStart that belong with this tile's position.
        /// </summary>
        public List<DisplayChip> DisplayChips = new List<DisplayChip>();


        /// <summary>
        /// Freezes the tile's Spine animation one frame after the asset has loaded.
        /// </summary>
        IEnumerator SetFreeze()
        {
            yield return null;
            m_spine.SpineAnimation.freeze = true;
        }

        public override void OnStart()
        {
            m_spine.AddLoadedCallBack((s) =>
            {
                StartCoroutine(SetFreeze());
            });

            // Edge pieces are spawned without a CellOwner, and their collider is switched off.
            if (CellOwner == null)
            {
                m_spine.AddLoadedCallBack((spine) =>
                {
                    spine.SpineObj.GetComponent<BoxCollider>().enabled = false;
                });
            }
            else
            {
                // A portal gets an entry display on this cell and an exit display on the cell at
                // Portal.DestPos. Both take the same index from the spawner and are placed by
                // LevelDisplayController.GetPos. Both are kept in this tile's DisplayChips, so
                // they appear and fade with the entry tile.
                if (CellOwner.Portal != null)
                {
                    int index = GameSingletonBase<Spawner>.Inst.GetPortalIndex();
                    DisplayPortalIn portalIn = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplayPortalIn>("portal_in", ESpineType.Other);
                    portalIn.Index = index;
                    portalIn.CellOwner = CellOwner;
                    portalIn.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(CellOwner));
                    Cell destCell = CellOwner.Container.GetCell(CellOwner.Portal.DestPos, false);
                    var destDispCell = SingletonDestroyOnLoad<DisplayContent>.Inst.GetCellObj(CellOwner.Portal.DestPos);
                    DisplayPortalOut portal = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplayPortalOut>("portal_in", ESpineType.Other);
                    portal.Index = index;
                    portal.CellOwner = destCell;
                    portal.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(destCell));

                    DisplayChips.Add(portalIn);
                    DisplayChips.Add(portal);
                }

                if (CellOwner.IsBirthPoint)
                {
                    if (CellOwner.BirthPoint.IsSpecial)
                    {
                        DisplaySpecialBirthPoint birthPoint = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplaySpecialBirthPoint>("special_portal", ESpineType.Other);
                        birthPoint.CellOwner = CellOwner;
                        birthPoint.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(CellOwner));

                        DisplayChips.Add(birthPoint);
                    }
                }

            }
        }

        /// <summary>
        /// Unfreezes the animation for the fade and refreezes it after cb runs. When SpineAnimation
        /// is null, nothing fades and cb is not called.
        /// </summary>
        public override void FadeIn(float duration, System.Action cb = null)
        {
            if (m_spine.SpineAnimation != null)
            {
                m_spine.SpineAnimation.freeze = false;
                base.FadeIn(duration, () =>
                {
                    if (cb != null)
                    {
                        cb();
                    }
                    m_spine.SpineAnimation.freeze = true;
                });
            }
        }

        public override void FadeOut(float duration, System.Action cb = null)
        {
            if (m_spine.SpineAnimation != null)
            {
                m_spine.SpineAnimation.freeze = false;
                base.FadeOut(duration, () =>
                {
                    if (cb != null)
                    {
                        cb();
                    }
                    m_spine.SpineAnimation.freeze = true;
                });
            }
        }

        public static void Initialize()
        {
            var chessboard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            int width = chessboard.Data.width;
            int height = chessboard.Data.height;
            // Both passes run to width and height inclusive; positions without a cell are skipped.
            for (int xx = 0; xx < width + 1; xx++)
            {
                for (int yy = 0; yy < height + 1; yy++)
                {
                    Cell cell = chessboard.GetCell(xx, yy, false);
                    if (cell == null)
                    {
                        continue;
                    }

                    DisplayCell dispCell = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplayCell>("cell", ESpineType.Cell);
                    dispCell.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell));
                    dispCell.CellOwner = cell;
                    dispCell.Pos = cell.Pos;
                    // Checkerboard skin chosen by the parity of X + Y: (2,3) sums to 5 and gets
                    // "16", while (2,2) gets "15".
                    dispCell.SetSkin((cell.Pos.X + cell.Pos.Y) % 2 == 0 ? "15" : "16");

                    SingletonDestroyOnLoad<DisplayContent>.Inst.AddCellObj(cell.Pos, dispCell);
                }
            }

            for (int xx = 0; xx < width + 1; xx++)
            {
                for (int yy = 0; yy < height + 1; yy++)
                {
                    // Four-bit mask of which cells around corner p exist: Left is 1, p is 2, Down
                    // is 4, DownLeft is 8. If only p and p.Left exist, the mask is 3 and the skin
                    // is "3". A mask of 0 (no cells) or 15 (all four) gets no edge piece.
                    int config = 0;
                    Position p = new Position(xx, yy);
                    if (chessboard.GetCell(p.Left, false) != null)
                    {
                        config |= 1;
                    }
                    if (chessboard.GetCell(p, false) != null)
                    {
                        config |= 2;
                    }
                    if (chessboard.GetCell(p.Down, false) != null)
                    {
                        config |= 4;
                    }
                    if (chessboard.GetCell(p.DownLeft, false) != null)
                    {
                        config |= 8;
                    }

                    if (config > 0 && config < 15)
                    {
                        Vector3 pos1 = GameSingletonBase<LevelDisplayController>.Inst.GetPos(p);
                        Vector3 pos2 = GameSingletonBase<LevelDisplayController>.Inst.GetPos(p.DownLeft);

                        DisplayCell dispCell = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplayCell>("cell", ESpineType.Cell);
                        // Edge pieces have no single cell, so they get (-1, -1) as Pos.
                        dispCell.Pos = new Position(-1, -1);
                        dispCell.SetSkin(config.ToString());
                        // Placed midway between p and p.DownLeft, at the point shared by the four
                        // cells.
                        dispCell.SetPosition((pos1 + pos2) / 2f);

                        SingletonDestroyOnLoad<DisplayContent>.Inst.AddCellEdgeObj(p, dispCell);

                    }
                }
            }
        }
    }
}
