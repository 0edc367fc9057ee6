// Stand-in for Unity's UnityEngine.Rendering: the graphics tier that GameQuality sets (Graphics.activeTier).
namespace UnityEngine.Rendering
{
    public enum GraphicsTier
    {
        Tier1 = 0,
        Tier2 = 1,
        Tier3 = 2
    }
}
