/*
 * A letter chip covers a rectangle sized by its chip grid and, during Setup, links to every leaves
 * chip inside it. Each destroyed leaves chip tells its letter, which drops it from the list. Once
 * none are left, the letter destroys itself as a collection without damaging the chips below.
 */
using IxneLix.Common.Config;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class ChipLetter : ChipBase
    {
        private List<ChipLeaves> _Leaves = new List<ChipLeaves>();

        public ChipLetter(PBChip data, int grade)
            : base(data, grade)
        {
        }

        public override bool Setup()
        {
            base.Setup();

            uint width = Util.GetWidth(Data.Echipgrid);
            uint height = Util.GetHeight(Data.Echipgrid);
            // Offsets run from the letter's own cell, which is the rectangle's corner at offset
            // 0,0. Missing cells and cells without leaves are skipped.
            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < height; ++j)
                {
                    ICell cell = Cell.Container.GetCell(Cell.Pos.Transform(i, j), true);
                    if (cell == null)
                    {
                        continue;
                    }
                    ChipLeaves leaves = cell.GetChipByType(EChipType.CT_Leaves) as ChipLeaves;
                    if (leaves == null)
                    {
                        continue;
                    }
                    _Leaves.Add(leaves);
                    leaves.UnderLetter = this;
                }
            }

            return true;
        }

        public void Collect(ChipLeaves leaves)
        {
            _Leaves.Remove(leaves);

            // A letter with no leaves under it at Setup never reaches this point, because only
            // leaves call Collect.
            if (_Leaves.Count == 0)
            {
                Destroy(new CellDestroyParam(eCellDestroyType.Collect, true)
                {
                    DamageUnder = false,
                    IgnoreEnergy = true,
                }, null);
            }
        }
    }

    public class ChipLeaves : ChipBase
    {
        public ChipLeaves(PBChip data, int grade)
            : base(data, grade)
        {
        }

        public ChipLetter UnderLetter { get; set; }

        protected override void OnDestroy(ICellDestroyParam param)
        {
            if (UnderLetter != null)
            {
                UnderLetter.Collect(this);
            }
        }

    }
}
