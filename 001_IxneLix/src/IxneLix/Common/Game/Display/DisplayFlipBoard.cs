/*
 * Keeps a flip board's look in step with its side. Initialize subscribes to the chip's
 * OnSideChanged, and each change looks up the CT_Flip chip data whose direction matches the new
 * side and applies that data's skin and show layer.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
    public class DisplayFlipBoard : DisplayChip
    {
        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);

            var flipBoard = chip as ChipFlipBoard;
            flipBoard.OnSideChanged += OnSideChanged;
        }

        PBChip GetChipData(ESide side)
        {
            var list = SingletonBase<PBChipsManager>.GetInstance().GetChipsByType(EChipType.CT_Flip);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].direction == side)
                    return list[i];
            }
            return null;
        }

        void OnSideChanged(ChipFlipBoard.eSide side, int animFrame)
        {
            // The board's eSide is cast to ESide, so the same numeric value must mean the same
            // side in both enums.
            var newChipData = GetChipData((ESide)side);
            SetSkin(newChipData.skin);
            SetLayer((int)newChipData.show_layer);
        }
    }
}
