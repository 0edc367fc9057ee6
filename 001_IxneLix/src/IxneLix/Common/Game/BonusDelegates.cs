/*
 * Declares delegate types for handlers that resolve two bonus cells combined with each other, one
 * type per named pairing such as rainbow with kite or vertical rocket with bomb.
 */
namespace IxneLix.Common.Game
{
    /// <summary>
    /// Every delegate here has the same two-cell signature, so one method can fit any of them; the
    /// separate types only keep the pairings apart.
    /// </summary>
    public delegate void BonusRainbowKiteCombine(ICell cell0, ICell cell1);

    public delegate void BonusRainbowBombCombine(ICell cell0, ICell cell1);

    public delegate void BonusKiteKiteCombine(ICell cell0, ICell cell1);

    public delegate void BonusKiteBombCombine(ICell cell0, ICell cell1);

    public delegate void BonusVRocketVRocketCombine(ICell cell0, ICell cell1);

    public delegate void BonusVRocketHRocketCombine(ICell cell0, ICell cell1);

    public delegate void BonusVRocketKiteCombine(ICell cell0, ICell cell1);

    public delegate void BonusVRocketBombCombine(ICell cell0, ICell cell1);
    
    public delegate void BonusVRocketRainbowCombine(ICell cell0, ICell cell1);

    public delegate void BonusHRocketKiteCombine(ICell cell0, ICell cell1);

    public delegate void BonusHRocketRainbowCombine(ICell cell0, ICell cell1);
}
