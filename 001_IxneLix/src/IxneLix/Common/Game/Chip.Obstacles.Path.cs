/*
 * Path chips of one group are numbered by index and chained into a loop. The chip with index 0
 * walks neighbouring cells for the next index in the same group, builds the shared list and links
 * the last chip back to the first. LinkTwoPath appends another chain to this one and renumbers and
 * relinks it into a single loop.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{

    public class ChipPathBase : ChipBase
    {
        public ChipPathBase(PBChip data, int grade, PBGroupInfo groupInfo)
            : base(data, grade, 0, groupInfo)
        {
            GroupId = groupInfo.group;
            Index = groupInfo.index;
        }

        public int GroupId { get; private set; }

        public int Index { get; private set; }

        public List<ChipPathBase> Path { get; private set; }

        public ChipPathBase Prev { get; private set; }

        public ChipPathBase Next { get; private set; }

        public ChipPathBase Head { get; private set; }

        public bool IsLast
        {
            get
            {
                // True for the chip in the head path's final slot; in a five-chip path, only index
                // 4.
                return Index == Head.Path.Count - 1;
            }
        }

        public void LinkTwoPath(ChipPathBase chip)
        {
            // The other chain is built first if it has not set itself up yet. Its list is emptied
            // once its chips move over to this head.
            if (chip.Path == null)
                chip.Setup();
            for (int i = 0; i < chip.Path.Count; ++i)
            {
                chip.Path[i].Head = this;
                chip.Path[i].Index = Path.Count + i;
            }
            chip.Path[0].Prev = Path[Path.Count - 1];
            Path[Path.Count - 1].Next = chip.Path[0];
            Path[0].Prev = chip.Path[chip.Path.Count - 1];
            chip.Path[chip.Path.Count - 1].Next = Path[0];
            Path.AddRange(chip.Path);
            chip.Path.Clear();
        }

        public override bool Setup()
        {
            // Only the index-0 chip builds the chain, and only once. Other chips return false and
            // get their Head, Prev and Next from it.
            if (Index != 0 || Path != null)
            {
                return false;
            }

            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;

            Path = new List<ChipPathBase>() { this };
            {
                ChipPathBase curr = this;
                while (curr != null)
                {
                    curr.Head = this;
                    Position[] neighbors = curr.Cell.Pos.Neighbors;
                    for (int idx = 0; idx < neighbors.Length; ++idx)
                    {
                        Cell cell = board.GetCell(neighbors[idx], false);
                        if (cell == null)
                        {
                            continue;
                        }
                        ChipPathBase path = cell.GetChipByType(ChipType) as ChipPathBase;
                        if (path == null)
                        {
                            continue;
                        }
                        if (path.GroupId == curr.GroupId && path.Index - 1 == curr.Index)
                        {
                            Path.Add(path);
                            curr.Next = path;
                            path.Prev = curr;
                            break;
                        }
                    }
                    // The walk ends when no neighbour holds the next index, so a gap in the
                    // numbering cuts the path there.
                    curr = curr.Next == null ? null : curr.Next;
                }
            }
            Path[0].Prev = Path[Path.Count - 1];
            Path[Path.Count - 1].Next = Path[0];

            return true;
        }
    }
}
