namespace DraviBex.SharedLogic
{
    /// <summary>
    /// One reward of an achievement: an amount of one currency; Tag is the achievement's id.
    /// </summary>
    public class AchievementRewardDef
    {
        public string Tag;
        public CurrencyType Type;
        public int Amount;
    }
}
