/*
 * Light chips form numbered groups that must all be lit. In Setup, the index 0 light builds one
 * list of every light in its group, sorted by index, and gives it to each member as Lights. Damage
 * lights an unlit light and raises OnLighten. The damage that lights the last light re-sorts the
 * group by board position and destroys every light in turn, after which normal damage handling
 * applies.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipLight : ChipBase, IComparer<ChipLight>
    {
        private int GroupId;
        private int Index;
        private int PrevIndex;
        private bool AllLighten;

        public ChipLight(PBChip data, int grade, PBGroupInfo groupInfo)
            : base(data, grade, 0, groupInfo)
        {
            GroupId = groupInfo.group;
            Index = groupInfo.index;
            PrevIndex = groupInfo.prev_index;
            // Lights loaded at grade 1 start lit. Like lights lit by damage, they stay marked
            // Destroyed until DestroyAll clears the flag.
            if (IsLighten)
            {
                Destroyed = true;
            }
        }

        public event System.Action OnLighten;

        public bool IsLighten
        {
            get { return Grade == 1; }
            private set { Grade = 1; }
        }

        public ICell PrevCell
        {
            get
            {
                // PrevIndex is used as a position in Lights, so a negative or too-large value
                // yields null.
                if (PrevIndex < 0 || PrevIndex >= Lights.Count)
                {
                    return null;
                }

                return Lights[PrevIndex].Cell;
            }
        }

        public List<ChipLight> Lights { get; private set; }

        public override bool Setup()
        {
            // Only the index 0 light gathers the group. The others return false and receive Lights
            // from it, so their Lights is null until that light's Setup has run.
            if (Index != 0)
            {
                return false;
            }

            var list = new List<ChipLight>();
            var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;

            for (int i = 0; i < chessBoard.Data.width; i++)
            {
                for (int j = 0; j < chessBoard.Data.height; j++)
                {
                    var cell = chessBoard.GetCell(i, j, false);
                    if (cell == null)
                    {
                        continue;
                    }

                    var lightChip = cell.GetChipByType(EChipType.CT_Light) as ChipLight;
                    if (lightChip == null)
                    {
                        continue;
                    }

                    if (GroupId != lightChip.GroupId)
                    {
                        continue;
                    }

                    list.Add(lightChip);
                }
            }

            // Sorted by Index through Compare, so list positions follow the chain order when the
            // indices run 0, 1, 2 and so on.
            list.Sort(this);

            for (int i = 0; i < list.Count; i++)
            {
                list[i].Lights = list;
            }

            return true;
        }

        private bool IsAllLighten()
        {
            for (int i = 0; i < Lights.Count; i++)
            {
                if (!Lights[i].IsLighten)
                {
                    return false;
                }
            }

            return true;
        }

        private void DestroyAll()
        {
            var param = new CellDestroyParam(eCellDestroyType.DestroyByObstacle);
            var comparer = new PositionComparer();
            // Order counts up in board position order; the light that PositionComparer ranks first
            // gets Order 0.
            Lights.Sort((x, y) => comparer.Compare(x.Cell.Pos, y.Cell.Pos));
            for (int i = 0; i < Lights.Count; i++)
            {
                param.Order = i;
                Lights[i].AllLighten = true;
                // The Destroyed flag set when the light was lit is cleared and AllLighten is set,
                // so the following Destroy reaches base damage handling.
                Lights[i].Destroyed = false;
                Lights[i].Destroy(param, null);
            }
        }

        protected override int OnDamage(ICellDestroyParam param, ICell fromCell = null)
        {
            if (AllLighten)
            {
                return base.OnDamage(param, fromCell);
            }
            else if (!IsLighten)
            {
                Destroyed = true;
                // The setter ignores its value and always stores grade 1.
                IsLighten = true;

                if (OnLighten != null)
                {
                    OnLighten();
                }

                if (IsAllLighten())
                {
                    DestroyAll();
                }
            }

            return 0;
        }

        public int Compare(ChipLight x, ChipLight y)
        {
            return x.Index.CompareTo(y.Index);
        }
    }
}
