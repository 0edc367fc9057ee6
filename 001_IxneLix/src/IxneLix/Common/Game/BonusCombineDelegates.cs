/*
 * Callback types, each taking two ICell values and returning nothing.
 */
namespace IxneLix.Common.Game
{
    public delegate void BonusBombBombCombine(ICell cell0, ICell cell1);
    public delegate void BonusHRocketBombCombine(ICell cell0, ICell cell1);
    public delegate void BonusHRocketHRocketCombine(ICell cell0, ICell cell1);
}
