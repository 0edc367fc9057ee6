/*
 * Graphics quality levels. GameQuality casts its hardware level (0 to 2, 0 for the strongest device)
 * to this type, so High is 0.
 */
public enum QualityLevelType
{
    High = 0,
    Medium = 1,
    Low = 2,
    VeryLow = 3,
}
