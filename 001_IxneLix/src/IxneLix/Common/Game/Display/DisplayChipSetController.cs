/*
 * Draws a connected region of one chip type. Each occupied cell gets its own display chip, and a
 * separate grid of corner pieces joins the cells visually. Cell events (level setup, spawn,
 * destroy) update the occupancy grid _existChips and set _dirty. Tick, registered with the frame
 * schedule, does nothing until _dirty is set and then rebuilds every corner piece in one pass. The
 * corner grid is one larger than the board in each dimension, so corners on the far edges also
 * exist.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipSetController
    {
        /// <summary>
        /// Indexed by corner. Entry (i, j) sits where cell (i, j) meets its left, down and
        /// down-left neighbours.
        /// </summary>
        DisplayChip[,] _edgeDisplayChips;
        /// <summary>
        /// True where a cell holds this chip. HasChip treats positions outside the board as empty.
        /// </summary>
        bool[,] _existChips;
        bool _dirty = false;
        PBChip _chipData;
        string _skinName;
        ChessBoard _chessBoard;

        public DisplayChipSetController(Level level, uint chipId, string skinName)
        {
            _chipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(chipId);
            _skinName = skinName;
            _chessBoard = level.ChessBoard;
            _edgeDisplayChips = new DisplayChip[_chessBoard.Data.width + 1, _chessBoard.Data.height + 1];
            _existChips = new bool[_chessBoard.Data.width, _chessBoard.Data.height];

            // Tick now runs on scheduled frames, so any number of changes within one frame cause a
            // single rebuild.
            GameSingletonBase<FrameSchedule>.Inst.RegisterAction(eFrameActionPriority.Other, Tick);
        }

        public DisplayChip GetEdgeDisplayChip(Position pos)
        {
            return _edgeDisplayChips[pos.X, pos.Y];
        }

        public void Tick()
        {
            if (!_dirty) return;

            _dirty = false;

            for (int i = 0; i < _edgeDisplayChips.GetLength(0); i++)
            {
                for (int j = 0; j < _edgeDisplayChips.GetLength(1); j++)
                {
                    // t is a 4-bit mask: bit 0 left, bit 1 current, bit 2 down, bit 3 down-left.
                    // For example, left and current filled gives 1 + 2 = 3 and the skin
                    // foam_set_3.
                    var t = 0;
                    var p = new Position(i, j);
                    var hasLeft = HasChip(p.Left);
                    var hasCur = HasChip(p);
                    var hasDown = HasChip(p.Down);
                    var hasDownLeft = HasChip(p.DownLeft);

                    if (hasLeft)
                        t |= 1 << 0;
                    if (hasCur)
                        t |= 1 << 1;
                    if (hasDown)
                        t |= 1 << 2;
                    if (hasDownLeft)
                        t |= 1 << 3;

                    // A mask of 0 (nothing around the corner) or 15 (all four cells filled) needs
                    // no edge piece, so the else branch destroys any piece that exists.
                    if (t > 0 && t < 15)
                    {
                        var skin = _skinName + "_set_" + t;
                        if (_edgeDisplayChips[i, j] != null)
                        {
                            // An existing piece is reused and only reskinned when its mask
                            // changed.
                            if (_edgeDisplayChips[i, j].LastSkin != skin)
                                _edgeDisplayChips[i, j].SetSkin(skin);
                            continue;
                        }

                        var chip = GameSingletonBase<Spawner>.Inst.SpawnChip(_chipData);
                        var pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(p);
                        var downLeftPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(p.DownLeft);
                        // The midpoint between this cell's centre and the down-left cell's centre
                        // is the shared corner.
                        chip.SetPosition((pos + downLeftPos) / 2);
                        chip.SetSkin(skin);
                        // One layer above the chip's show layer, so the corner pieces draw over
                        // the cell pieces.
                        chip.SetLayer((int)_chipData.show_layer + 1);
                        _edgeDisplayChips[i, j] = chip;
                    }
                    else
                    {
                        if (_edgeDisplayChips[i, j] == null) continue;

                        GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(_edgeDisplayChips[i, j]);
                        _edgeDisplayChips[i, j] = null;
                    }
                }
            }
        }

        bool HasChip(Position pos)
        {
            // Corner indices run to width and height and their neighbours reach -1, so these
            // checks make off-board cells read as empty.
            if (pos.X < 0 || pos.Y < 0)
                return false;
            if (pos.X >= _existChips.GetLength(0) || pos.Y >= _existChips.GetLength(1))
                return false;

            return _existChips[pos.X, pos.Y];
        }

        /// <summary>
        /// The display object is registered in DisplayContent so that OnCellChipDestroy can find it
        /// and remove it later.
        /// </summary>
        public void SpawnDisplayChip(ICell cell, ICellChip chip)
        {
            _dirty = true;
            var obj = GameSingletonBase<Spawner>.Inst.SpawnChip(chip);
            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, obj);
            obj.SetSkin(_skinName);
            obj.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell));
        }

        /// <summary>
        /// Occupancy is marked here, but the corners only change on the next Tick.
        /// </summary>
        public virtual void OnLevelSetup(ICell cell, ICellChip chip)
        {
            _existChips[cell.Pos.X, cell.Pos.Y] = true;

            _dirty = true;

            SpawnDisplayChip(cell, chip);
        }


        public virtual void OnCellChipSpawn(ICell cell, ICellChip chip)
        {
            _existChips[cell.Pos.X, cell.Pos.Y] = true;

            _dirty = true;

            SpawnDisplayChip(cell, chip);
        }

        public virtual void OnCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            // Occupancy is cleared even when no display object is found below, so the corners
            // still update.
            _existChips[cell.Pos.X, cell.Pos.Y] = false;

            _dirty = true;

            var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);

            if (chipObj == null) return;

            GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(chipObj);
            SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
        }

        public virtual void OnCellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
        }
    }
}
