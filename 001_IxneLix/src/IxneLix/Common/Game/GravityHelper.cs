/*
 * Maps a gravity side to the neighbouring position a piece moves to, and tests whether flow is
 * allowed between two gravity sides. The Get methods return the straight step or one of the two
 * diagonal steps. For any ESide value other than the four sides, they return false with a default
 * position. The Is methods take the side g0 and the side g1 and allow every g1 except the ones
 * they list. For an unknown g0 they always return false.
 */
using IxneLix.Common.Config;


namespace IxneLix.Common.Game
{
    public static class GravityHelper
    {
        /// <summary>
        /// The step follows the side: Side_Bottom gives p.Down, Side_Top gives p.Up, and so on.
        /// </summary>
        public static bool GetStraightFlowNext(Position p, ESide g, out Position np)
        {
            switch (g)
            {
                case ESide.Side_Bottom:
                    np = p.Down;
                    return true;
                case ESide.Side_Top:
                    np = p.Up;
                    return true;
                case ESide.Side_Left:
                    np = p.Left;
                    return true;
                case ESide.Side_Right:
                    np = p.Right;
                    return true;
            }

            np = default(Position);
            return false;
        }

        /// <summary>
        /// Only the side exactly opposite g0 is refused. Side_Bottom with Side_Left or Side_Bottom
        /// is true, and Side_Bottom with Side_Top is false.
        /// </summary>
        public static bool IsStraightFlowEnabled(ESide g0, ESide g1)
        {
            switch (g0)
            {
                case ESide.Side_Bottom:
                    return g1 != ESide.Side_Top;
                case ESide.Side_Top:
                    return g1 != ESide.Side_Bottom;
                case ESide.Side_Left:
                    return g1 != ESide.Side_Right;
                case ESide.Side_Right:
                    return g1 != ESide.Side_Left;
            }

            return false;
        }

        /// <summary>
        /// The left and right diagonals mirror each other. For Side_Bottom, left is DownLeft and
        /// right is DownRight. For Side_Top, they swap to UpRight and UpLeft.
        /// </summary>
        public static bool GetDiagonalFlowNextLeft(Position p, ESide g, out Position np)
        {
            switch (g)
            {
                case ESide.Side_Bottom:
                    np = p.DownLeft;
                    return true;
                case ESide.Side_Top:
                    np = p.UpRight;
                    return true;
                case ESide.Side_Left:
                    np = p.UpLeft;
                    return true;
                case ESide.Side_Right:
                    np = p.DownRight;
                    return true;
            }

            np = default(Position);
            return false;
        }

        public static bool GetDiagonalFlowNextRight(Position p, ESide g, out Position np)
        {
            switch (g)
            {
                case ESide.Side_Bottom:
                    np = p.DownRight;
                    return true;
                case ESide.Side_Top:
                    np = p.UpLeft;
                    return true;
                case ESide.Side_Left:
                    np = p.DownLeft;
                    return true;
                case ESide.Side_Right:
                    np = p.UpRight;
                    return true;
            }

            np = default(Position);
            return false;
        }

        /// <summary>
        /// Two sides are refused for each g0. For Side_Bottom, whose left step is DownLeft, g1 may
        /// be Bottom or Left but not Top or Right.
        /// </summary>
        public static bool IsDiagonalFlowNextLeftEnabled(ESide g0, ESide g1)
        {
            switch (g0)
            {
                case ESide.Side_Bottom:
                    return g1 != ESide.Side_Top && g1 != ESide.Side_Right;
                case ESide.Side_Top:
                    return g1 != ESide.Side_Bottom && g1 != ESide.Side_Left;
                case ESide.Side_Left:
                    return g1 != ESide.Side_Right && g1 != ESide.Side_Bottom;
                case ESide.Side_Right:
                    return g1 != ESide.Side_Left && g1 != ESide.Side_Top;
            }

            return false;
        }

        /// <summary>
        /// Matches the left-diagonal check with the sideways side switched. For Side_Bottom, g1 may
        /// be Bottom or Right but not Top or Left.
        /// </summary>
        public static bool IsDiagonalFlowNextRightEnabled(ESide g0, ESide g1)
        {
            switch (g0)
            {
                case ESide.Side_Bottom:
                    return g1 != ESide.Side_Top && g1 != ESide.Side_Left;
                case ESide.Side_Top:
                    return g1 != ESide.Side_Bottom && g1 != ESide.Side_Right;
                case ESide.Side_Left:
                    return g1 != ESide.Side_Right && g1 != ESide.Side_Top;
                case ESide.Side_Right:
                    return g1 != ESide.Side_Left && g1 != ESide.Side_Bottom;
            }

            return false;
        }

    }
}
