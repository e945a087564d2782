using System;

namespace com.lanlerex.dailyrewards
{
    /// <summary>
    /// One day's reward of a set of daily rewards, as its panel lists it.
    /// </summary>
    [Serializable]
    public class DailyRewardsReference
    {
    }
}
