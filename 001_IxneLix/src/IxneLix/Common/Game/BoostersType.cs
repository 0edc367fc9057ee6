namespace IxneLix.Common.Game
{
    /// <summary>
    /// Prop ids of the in-level boosters as the player's store counts them. Booster_N is the N-th
    /// booster, and its id equals the eBoosterType value (Front_Combo 5 is Booster_0), so
    /// LevelManager.IsBoosterTutorail can cast it back.
    /// </summary>
    public static class BoostersType
    {
        public const int Booster_3 = (int)eBoosterType.Hammer;
        public const int Booster_4 = (int)eBoosterType.Exchange;
        public const int Booster_5 = (int)eBoosterType.Corss;
    }
}
