/*
 * Ranks obstacle kinds numerically, starting from 1.
 */
namespace IxneLix.Common.Game
{
    public enum eObstaclesPriority
    {
        /// <summary>
        /// A default value of 0 matches no member.
        /// </summary>
        RedCarpet = 1,
        ConveyorBelt,
        Henhouse,
        Foam,
        HairBall
    }
}
