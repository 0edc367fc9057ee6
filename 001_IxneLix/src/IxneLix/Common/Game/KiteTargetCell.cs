/*
 * Holds a target cell. CollectionDistance is -1 unless given, and GoalCell stays null except
 * through the constructor that takes it.
 */
namespace IxneLix.Common.Game
{
    public class KiteTargetCell
    {
        public Cell Cell       { get; private set; }
        public Cell GoalCell   { get; private set; }
        public int  CollectionDistance { get; private set; }

        public KiteTargetCell(Cell cell) : this(cell, -1)
        {
        }

        public KiteTargetCell(Cell cell, int collectionDistance)
        {
            Cell               = cell;
            CollectionDistance = collectionDistance;
        }

        public KiteTargetCell(Cell cell, Cell goalCell) : this(cell, -1)
        {
            GoalCell = goalCell;
        }
    }
    }
