/*
 * Names two obstacle behaviours; Cycle is 0, the default.
 */
namespace IxneLix.Common.Game
{
    public enum eObstaclesType
    {
        Cycle,
        Recharge,
    }
}
