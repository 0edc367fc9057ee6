/*
 * Rearranges the reshufflable cells of a board so no ready-made match exists while at least one
 * swap still makes a match. Both public methods gather candidate cells, grouped by the color of
 * their first reshuffle chip. Colors with fewer than three cells are merged into Color_None. Each
 * method then fills a Width by Height proposal array indexed by position, where null means the
 * board's own cell stays. The static _reshuffleCells and _chessBoard hold the board and proposal
 * while GetCell and the match checks run, and both are cleared before return. Reshuffle tries
 * random permutations; ReshuffleTmp assigns colors with backtracking.
 */
using IxneLix.Common.Config;
using System.Collections.Generic;
using System.Linq;

namespace IxneLix.Common.Game
{
    public static class ReshuffleHelper
    {
        /// <summary>
        /// Upper bound on random permutations in Reshuffle before it gives up.
        /// </summary>
        private static readonly int RESHUFFLE_TRY_TIMES = 1000;

        private static Cell[,] _reshuffleCells;
        private static ChessBoard _chessBoard;

        /// <summary>
        /// Cells without reshuffle chips or holding a hair ball are excluded. It returns false when
        /// no color keeps three or more cells, including when there are no candidates at all. For
        /// example, 4 red, 2 blue and 1 colorless cell become red with 4 and Color_None with 3. An
        /// empty Color_None bucket is then dropped so it is not offered as a color.
        /// </summary>
        private static bool InitializeReshuffleCells(ChessBoard chessBoard, out List<Cell> cells, out Dictionary<EColor, LinkedList<Cell>> colorCellDicts)
        {
            cells = new List<Cell>();
            colorCellDicts = new Dictionary<EColor, LinkedList<Cell>>
                             {
                                 {EColor.Color_None, new LinkedList<Cell>()},
                             };

            for (int i = 0; i < chessBoard.Cells.Length; i++)
            {
                Cell cell = chessBoard.Cells[i];

                if (!cell.HasReshulffleChips || cell.HasChipType(EChipType.CT_HairBall))
                    continue;

                EColor key = cell.ReshulffleChips[0].Color;

                if (!colorCellDicts.ContainsKey(key))
                    colorCellDicts.Add(key, new LinkedList<Cell>());

                colorCellDicts[key].AddLast(cell);
                cells.Add(cell);
            }

            // Iterating over a copy of the keys lets buckets be removed during the loop.
            foreach (EColor key in colorCellDicts.Keys.ToArray())
            {
                if (key == EColor.Color_None)
                    continue;

                if (colorCellDicts[key].Count < 3)
                {
                    for (LinkedListNode<Cell> node = colorCellDicts[key].First;
                         node != null;
                         node = node.Next)
                    {
                        colorCellDicts[EColor.Color_None].AddLast(node.Value);
                    }
                    colorCellDicts.Remove(key);
                }
            }

            if (colorCellDicts.Count == 1)
                return false;

            if (colorCellDicts[EColor.Color_None].Count == 0)
                colorCellDicts.Remove(EColor.Color_None);

            return true;
        }

        /// <summary>
        /// Passes the same cell and position as both swap ends, asking whether the cell proposed at
        /// pos already forms a match where it stands.
        /// </summary>
        private static bool CheckHasMatch(Position pos)
        {
            return SwapMatchHelper.CheckHasSwapMatch(GetCell(pos), pos,
                GetCell(pos), pos, IsMatch);
        }

        /// <summary>
        /// Tries a swap with each of the four neighbours at every position in the board bounds,
        /// using proposed cells where set. It returns true at the first swap that yields a match.
        /// </summary>
        private static bool CheckHasSwapMatch()
        {
            var minPos = _chessBoard.MinPos;
            var maxPos = _chessBoard.MaxPos;
            for (int i = minPos.X; i <= maxPos.X; i++)
                for (int j = minPos.Y; j <= maxPos.Y; j++)
                {
                    var pos = new Position(i, j);
                    var cell = GetCell(pos);

                    if (cell == null)
                        continue;

                    if (SwapMatchHelper.CheckHasSwapMatch(cell, pos,
                        GetCell(pos.Left), pos.Left, IsMatch))
                        return true;

                    if (SwapMatchHelper.CheckHasSwapMatch(cell, pos,
                        GetCell(pos.Right), pos.Right, IsMatch))
                        return true;

                    if (SwapMatchHelper.CheckHasSwapMatch(cell, pos,
                        GetCell(pos.Up), pos.Up, IsMatch))
                        return true;

                    if (SwapMatchHelper.CheckHasSwapMatch(cell, pos,
                        GetCell(pos.Down), pos.Down, IsMatch))
                        return true;
                }

            return false;
        }

        /// <summary>
        /// Columns run from right to left and rows upward, so the right neighbour's and lower
        /// neighbour's counts are already filled when read. A count is the number of consecutive
        /// matching cells to the right or below, and a count of 2 means three in a line. For
        /// example, three equal cells at x=3,4,5 give counts 0, 1, 2. The board's count arrays are
        /// overwritten as scratch space.
        /// </summary>
        private static bool CheckHasGlobalMatch()
        {
            var rightMatches = _chessBoard.RightMatchCounts;
            var downMatches = _chessBoard.DownMatchCounts;
            for (int x = _chessBoard.MaxPos.X; x >= _chessBoard.MinPos.X; x--)
            {
                for (int y = _chessBoard.MinPos.Y; y <= _chessBoard.MaxPos.Y; y++)
                {
                    Cell cell = GetCell(new Position(x, y));

                    if (cell == null)
                    {
                        rightMatches[x, y] = 0;
                        downMatches[x, y] = 0;
                    }
                    else
                    {
                        Cell rightCell = GetCell(new Position(x + 1, y));

                        if (Cell.IsMatch(cell, rightCell))
                        {
                            rightMatches[x, y] = rightMatches[x + 1, y] + 1;
                        }
                        else
                        {
                            rightMatches[x, y] = 0;
                        }

                        if (rightMatches[x, y] == 2)
                            return true;

                        Cell downCell = GetCell(new Position(x, y - 1));

                        if (Cell.IsMatch(cell, downCell))
                        {
                            downMatches[x, y] = downMatches[x, y - 1] + 1;
                        }
                        else
                        {
                            downMatches[x, y] = 0;
                        }

                        if (downMatches[x, y] == 2)
                            return true;

                        // The cell matches its right and lower neighbours, and the lower cell
                        // matches its own right neighbour, forming a 2x2 square.
                        if (rightMatches[x, y] == 1 && downMatches[x, y] == 1 && rightMatches[x, y - 1] == 1)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Shuffles the order in which positions are visited, then performs a depth-first search.
        /// At each position it takes the front cell of the next untried color bucket, rejecting a
        /// real color that would form a match in place. When every color at a position is
        /// exhausted, it steps back. It returns false if it steps back past the first position.
        /// </summary>
        public static bool ReshuffleTmp(ChessBoard chessBoard, out Cell[,] reshuffleCells)
        {
            reshuffleCells = null;

            List<Cell> cells;
            Dictionary<EColor, LinkedList<Cell>> colorCellDicts;
            if (!InitializeReshuffleCells(chessBoard, out cells, out colorCellDicts))
                return false;

            // Each pass picks a random index among the first Count-i slots and swaps it to the
            // end. For example, with 5 cells the first pass picks from slots 0 to 4 and fills slot
            // 4.
            for (int i = 0; i < cells.Count; i++)
            {
                int index = (int)LevelController.Inst.Random.NextInt((uint)(cells.Count - i));
                var cell = cells[index];
                cells[index] = cells[cells.Count - i - 1];
                cells[cells.Count - i - 1] = cell;
            }

            reshuffleCells = new Cell[chessBoard.Width, chessBoard.Height];
            _reshuffleCells = reshuffleCells;
            _chessBoard = chessBoard;
            EColor[] colors = colorCellDicts.Keys.ToArray();
            // Holds, for each step of the search, the index of the next color to try at that
            // position.
            var colorIndex = new int[cells.Count];
            int index1 = 0;

            while (index1 >= 0)
            {
                Position pos = cells[index1].Pos;
                Cell cell = reshuffleCells[pos.X, pos.Y];

                // On revisiting a position, the cell placed there earlier goes back to the front
                // of a bucket so it can be chosen again.
                if (cell != null)
                {
                    EColor color = EColor.Color_None;
                    if (cell.HasMatchChips)
                        color = cell.FirstMatchChip.Color;

                    if (colorCellDicts.ContainsKey(color))
                        colorCellDicts[color].AddFirst(cell);
                    else
                        colorCellDicts[EColor.Color_None].AddFirst(cell);

                    reshuffleCells[pos.X, pos.Y] = null;
                }

                // No colors are left here: the index is reset for later visits and the search
                // backs up one position.
                if (colorIndex[index1] == colors.Length)
                {
                    colorIndex[index1] = 0;
                    index1--;
                }
                else
                {
                    for (int i = colorIndex[index1]; i < colors.Length; i++)
                    {
                        // The index is advanced before the check, so a rejected color is not
                        // retried at this position, and the next loop pass starts from the
                        // following color.
                        colorIndex[index1]++;
                        EColor color = colors[i];
                        if (colorCellDicts[color].Count > 0)
                        {
                            reshuffleCells[pos.X, pos.Y] = colorCellDicts[color].First.Value;
                            // Cells from Color_None are placed without a match check.
                            if (color != EColor.Color_None &&
                                CheckHasMatch(pos))
                            {
                                reshuffleCells[pos.X, pos.Y] = null;
                            }
                            else
                            {
                                colorCellDicts[color].RemoveFirst();
                                index1++;
                            }
                            break;
                        }
                    }

                    // Every position is filled. It is accepted only if some swap makes a match;
                    // otherwise the search backs up and tries other colors at the last position.
                    if (index1 == cells.Count)
                    {
                        if (CheckHasSwapMatch())
                            break;
                        else
                            index1--;
                    }
                }
            }

            _reshuffleCells = null;
            _chessBoard = null;

            if (index1 < 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns null for positions off the board. Otherwise a proposed cell overrides the
        /// board's own cell.
        /// </summary>
        private static Cell GetCell(Position pos)
        {
            if (!_chessBoard.IsValidXY(pos.X, pos.Y))
                return null;

            if (_reshuffleCells[pos.X, pos.Y] != null)
                return _reshuffleCells[pos.X, pos.Y];

            return _chessBoard.GetCell(pos, true);
        }

        /// <summary>
        /// Match callback for SwapMatchHelper; an empty target position never matches.
        /// </summary>
        private static bool IsMatch(Cell fromCell, Position toMatchPos)
        {
            Cell toMatchCell = GetCell(toMatchPos);
            if (toMatchCell == null)
                return false;
            return Cell.IsMatch(fromCell, toMatchCell);
        }

        /// <summary>
        /// Each try places a random permutation of the candidate cells onto their original
        /// positions. It accepts the first layout with no three-in-line or 2x2 match that still has
        /// a swap match. After the last failed try it returns false, and reshuffleCells still holds
        /// that last attempt.
        /// </summary>
        public static bool Reshuffle(ChessBoard chessBoard, out Cell[,] reshuffleCells)
        {
            reshuffleCells = null;

            List<Cell> cells;
            Dictionary<EColor, LinkedList<Cell>> colorCellDicts;
            if (!InitializeReshuffleCells(chessBoard, out cells, out colorCellDicts))
                return false;

            reshuffleCells = new Cell[chessBoard.Data.width, chessBoard.Data.height];
            _reshuffleCells = reshuffleCells;
            _chessBoard = chessBoard;

            // The original positions are captured once, because the cells list itself is permuted
            // on every try.
            Position[] oldPositions = new Position[cells.Count];

            for (int i = 0; i < cells.Count; i++)
            {
                oldPositions[i] = cells[i].Pos;
            }

            for (int i = 0; i < RESHUFFLE_TRY_TIMES; i++)
            {
                // Each try continues shuffling from the previous try's order. The cell swapped
                // into slot Count-j-1 lands on the j-th original position.
                for (int j = 0; j < cells.Count; j++)
                {
                    Position pos = oldPositions[j];
                    int index = (int) LevelController.Inst.Random.NextInt((uint) (cells.Count - j));
                    var tmpCell = cells[index];
                    cells[index] = cells[cells.Count - j - 1];
                    cells[cells.Count - j - 1] = tmpCell;
                    reshuffleCells[pos.X, pos.Y] = tmpCell;
                }

                if (!CheckHasGlobalMatch())
                {
                    if (CheckHasSwapMatch())
                    {
                        _reshuffleCells = null;
                        _chessBoard = null;
                        return true;
                    }
                }
            }

            _reshuffleCells = null;
            _chessBoard = null;
            return false;
        }
    }
}
