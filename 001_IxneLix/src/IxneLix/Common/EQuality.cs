/*
 * The quality levels UIManager compares GameQualitySetting's saved level against; the numbers are
 * those of QualityLevelType (0 for the strongest device).
 */
namespace IxneLix.Common
{
    public enum EQuality
    {
        High = 0,
        Low = 2,
    }
}
