/*
 * Maps a cell's gravity side to its neighbours on the board (Y grows upward): the next position
 * is one step along the gravity, the previous one is one step against it. Also names the
 * direction in which a falling chip came to rest, for the drop-end animation.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
    public static class PositionUtils
    {
        public static ESide GetNegativeGravity(ESide gravity)
        {
            switch (gravity)
            {
                case ESide.Side_Bottom: return ESide.Side_Top;
                case ESide.Side_Top: return ESide.Side_Bottom;
                case ESide.Side_Left: return ESide.Side_Right;
                case ESide.Side_Right: return ESide.Side_Left;
                case ESide.Side_TopLeft: return ESide.Side_BottomRight;
                case ESide.Side_BottomRight: return ESide.Side_TopLeft;
                case ESide.Side_TopRight: return ESide.Side_BottomLeft;
                case ESide.Side_BottomLeft: return ESide.Side_TopRight;
                default: return gravity;
            }
        }

        public static Position GetNextPosByGravity(Position pos, ESide gravity)
        {
            switch (gravity)
            {
                case ESide.Side_Bottom: return pos.Down;
                case ESide.Side_Top: return pos.Up;
                case ESide.Side_Left: return pos.Left;
                case ESide.Side_Right: return pos.Right;
                case ESide.Side_TopLeft: return pos.UpLeft;
                case ESide.Side_TopRight: return pos.UpRight;
                case ESide.Side_BottomLeft: return pos.DownLeft;
                case ESide.Side_BottomRight: return pos.DownRight;
                default: return pos;
            }
        }

        public static Position GetPrePosByGravity(Position pos, ESide gravity)
        {
            return GetNextPosByGravity(pos, GetNegativeGravity(gravity));
        }

        public static eDropEndDriection GetDropEndDriection(ESide gravity)
        {
            switch (gravity)
            {
                case ESide.Side_Bottom: return eDropEndDriection.Down;
                case ESide.Side_Top: return eDropEndDriection.Up;
                case ESide.Side_Left: return eDropEndDriection.Left;
                case ESide.Side_Right: return eDropEndDriection.Right;
                default: return eDropEndDriection.None;
            }
        }

        /// <summary>
        /// The main direction is the landing cell's gravity; a diagonal step from a neighbouring cell
        /// adds the side it moved to (falling down and to the left gives DownLeft).
        /// </summary>
        public static eDropEndDriection GetDropEndDriection(ICell lastCell, ICell cell)
        {
            ESide gravity = cell.Gravity;
            int dx = cell.Pos.X - lastCell.Pos.X;
            int dy = cell.Pos.Y - lastCell.Pos.Y;
            if (dx < -1 || dx > 1 || dy < -1 || dy > 1)
            {
                return GetDropEndDriection(gravity);
            }
            switch (gravity)
            {
                case ESide.Side_Bottom:
                    return dx < 0 ? eDropEndDriection.DownLeft : dx > 0 ? eDropEndDriection.DownRight : eDropEndDriection.Down;
                case ESide.Side_Top:
                    return dx < 0 ? eDropEndDriection.UpLeft : dx > 0 ? eDropEndDriection.UpRight : eDropEndDriection.Up;
                case ESide.Side_Left:
                    return dy < 0 ? eDropEndDriection.LeftDown : dy > 0 ? eDropEndDriection.LeftUp : eDropEndDriection.Left;
                case ESide.Side_Right:
                    return dy < 0 ? eDropEndDriection.RightDown : dy > 0 ? eDropEndDriection.RightUp : eDropEndDriection.Right;
                default:
                    return eDropEndDriection.None;
            }
        }
    }
}
