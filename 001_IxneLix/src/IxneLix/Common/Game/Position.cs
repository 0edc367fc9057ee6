/*
 * A cell's place on the board in whole cells. X grows to the right and Y grows upward, so the
 * bottom-left cell is (0, 0): Up is Y + 1 and Down is Y - 1, the direction chips fall under the
 * default gravity (Side_Bottom). A value type, so it compares by its two numbers and can key a
 * dictionary.
 */
using System;

namespace IxneLix.Common.Game
{
    public struct Position : IEquatable<Position>
    {
        public int X;
        public int Y;

        public Position(int x, int y)
        {
            X = x;
            Y = y;
        }

        public Position Left { get { return new Position(X - 1, Y); } }

        public Position Right { get { return new Position(X + 1, Y); } }

        public Position Up { get { return new Position(X, Y + 1); } }

        public Position Down { get { return new Position(X, Y - 1); } }

        public Position DownLeft { get { return new Position(X - 1, Y - 1); } }

        public Position DownRight { get { return new Position(X + 1, Y - 1); } }

        public Position UpLeft { get { return new Position(X - 1, Y + 1); } }

        public Position UpRight { get { return new Position(X + 1, Y + 1); } }

        /// <summary>
        /// The four straight neighbours in the order up, right, down, left (the eWallSide order),
        /// so callers can start at a random index and wrap with % 4.
        /// </summary>
        public Position[] Neighbors
        {
            get { return new Position[] { Up, Right, Down, Left }; }
        }

        /// <summary>
        /// The cell i columns to the right and j rows below: a chip spanning several cells is
        /// anchored at its top-left cell and covers Transform(0..w-1, 0..h-1).
        /// </summary>
        public Position Transform(int i, int j)
        {
            return new Position(X + i, Y - j);
        }

        public bool IsLeftNeighborOf(Position pos)
        {
            return this == pos.Left;
        }

        public bool IsRightNeighborOf(Position pos)
        {
            return this == pos.Right;
        }

        public bool IsUpNeighborOf(Position pos)
        {
            return this == pos.Up;
        }

        public bool IsDownNeighborOf(Position pos)
        {
            return this == pos.Down;
        }

        public static Position operator +(Position a, Position b)
        {
            return new Position(a.X + b.X, a.Y + b.Y);
        }

        public static bool operator ==(Position a, Position b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Position a, Position b)
        {
            return !(a == b);
        }

        public bool Equals(Position other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Position && this == (Position)obj;
        }

        public override int GetHashCode()
        {
            return (X << 16) ^ Y;
        }

        public override string ToString()
        {
            return "(" + X + "," + Y + ")";
        }
    }

    /// <summary>
    /// Distances between cells, counted in whole cells along the grid (right-angled path).
    /// </summary>
    public static class Distance
    {
        public static uint Between(Position a, Position b)
        {
            return (uint)(Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y));
        }
    }
}
