/*
 * Sorts Position values by descending Y, then by ascending X when Y is equal. For example, (2,5)
 * comes before (1,3), which comes before (2,3); equal X and Y give 0.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    /** Only x,y position comparing*/

    public class PositionComparer : IComparer<Position>
    {
        public int Compare(Position x, Position y)
        {
            if (x.Y > y.Y)
            {
                return -1;
            }

            if (x.Y < y.Y)
            {
                return 1;
            }

            if (x.X < y.X)
            {
                return -1;
            }

            if (x.X > y.X)
            {
                return 1;
            }

            return 0;
        }
    }
}
