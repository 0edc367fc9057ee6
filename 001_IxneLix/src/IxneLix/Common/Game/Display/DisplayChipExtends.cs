/*
 * The spine animation a chip view plays when idle, when fired (destroyed or downgraded) and when
 * clicked: the common name (DisplayChipSpineAnimNames) if the chip's skeleton has it, otherwise
 * null, and the callers then skip the animation.
 */
namespace IxneLix.Common.Game.Display
{
    public static class DisplayChipExtends
    {
        public static string GetIdleAnimName(this DisplayChip chip)
        {
            return FindAnim(chip, DisplayChipSpineAnimNames.Idle);
        }

        public static string GetFireAnimName(this DisplayChip chip)
        {
            return FindAnim(chip, DisplayChipSpineAnimNames.Fire);
        }

        public static string GetClickAnimName(this DisplayChip chip)
        {
            return FindAnim(chip, DisplayChipSpineAnimNames.Click);
        }

        private static string FindAnim(DisplayChip chip, string name)
        {
            if (chip == null || chip.m_spine == null || chip.m_spine.GetAnimationByName(name) == null)
            {
                return null;
            }
            return name;
        }
    }
}
