/*
 * Dresses one fox path tile. On start it takes an alternating grass skin and adds road wall pieces
 * along each of its four edges. The piece for an edge depends on whether the neighbouring cell
 * also holds a fox path chip, and whether that neighbour is this tile's own Prev or Next cell.
 * Every spawned wall is kept in _RoadWalls, so recycling destroys the walls and the win sequence
 * animates them along with the tile.
 */
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipFoxPath : DisplayBlock
    {
        /// <summary>
        /// Walls spawned by SpawnRoadWall for this tile. OnRecycle destroys them and OnDestroyed
        /// animates them.
        /// </summary>
        private List<DisplayWall> _RoadWalls = new List<DisplayWall>();

        public override void OnStart()
        {
            base.OnStart();

            var path = ChipOwner as ChipPathBase;

            // Odd indices switch to the second grass skin, so consecutive tiles alternate: index 3
            // gets grass02 and index 4 keeps the default skin.
            if (path.Index % 2 == 1)
                SetSkin("grass02");

            var board = LevelController.Inst.Level.ChessBoard;

            // up
            var cell = board.GetCell(ChipOwner.Cell.Pos.Up);
            // A neighbouring path tile that is neither Prev nor Next belongs to another stretch
            // running alongside, so a road02 divider separates them. A connected neighbour gets no
            // wall. Only the up edge's outer road01 wall is spawned with above set to false.
            if (cell != null && cell.GetChipByType(EChipType.CT_FoxPath) != null) // have path
            {
                if (path.Next.Cell != cell && path.Prev.Cell != cell)
                    SpawnRoadWall(eWallSide.Up, "road02", true);
            }
            else
                SpawnRoadWall(eWallSide.Up, "road01", false);

            // left
            cell = board.GetCell(ChipOwner.Cell.Pos.Left);
            if (cell != null && cell.GetChipByType(EChipType.CT_FoxPath) != null) // have path
            {
                if (path.Next.Cell != cell && path.Prev.Cell != cell)
                    SpawnRoadWall(eWallSide.Left, "road02", true);
            }
            else
                SpawnRoadWall(eWallSide.Left, "road01", true);

            // down
            cell = board.GetCell(ChipOwner.Cell.Pos.Down);
            // The down and right edges only get an outer road01 wall where no path continues. They
            // never get a road02 divider.
            if (cell == null || cell.GetChipByType(EChipType.CT_FoxPath) == null)
                SpawnRoadWall(eWallSide.Down, "road01", true);

            // right
            cell = board.GetCell(ChipOwner.Cell.Pos.Right);
            if (cell == null || cell.GetChipByType(EChipType.CT_FoxPath) == null)
                SpawnRoadWall(eWallSide.Right, "road01", true);
        }

        public override void OnRecycle()
        {
            for (int i = 0; i < _RoadWalls.Count; i++)
            {
                GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(_RoadWalls[i]);
            }
            // Clearing the list stops a later recycle of this object from destroying the same
            // walls twice.
            _RoadWalls.Clear();

            base.OnRecycle();
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            // The tile's own win animation runs first, and the queued action destroys the tile
            // only after it finishes. The walls get their road_win animation at the same time but
            // are not destroyed here.
            var queue = AccquireActionQueue(true, true);
            queue.PushAnim("grass_win", false);

            queue.PushAction(()=> 
            {
                GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
            });

            for (int i = 0; i < _RoadWalls.Count; i++)
            {
                _RoadWalls[i].AnimController.DoAnim("road_win", false);
            }
        }

        void SpawnRoadWall(eWallSide side, string skin, bool above = false)
        {
            var roadWall = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplayWall>(ChipOwner.Data.grade_resource[0]);
            var pos = transform.position;
            // above selects z = -1, otherwise z = 1, which puts the wall on one depth side of the
            // tile or the other.
            pos.z = above ? -1 : 1;
            roadWall.SetLayer(Layer);
            roadWall.SetPosition(pos, side);
            roadWall.SetSkin(skin);
            _RoadWalls.Add(roadWall);
        }
    }
}
