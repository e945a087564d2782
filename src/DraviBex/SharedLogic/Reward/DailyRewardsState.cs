namespace DraviBex.SharedLogic.Reward
{
    /// <summary>
    /// One set of daily rewards as the profile keeps it.
    /// </summary>
    public class DailyRewardsState
    {
        public int LastClaimedDay;

        /// <summary>
        /// When LastClaimedDay was claimed, in ticks.
        /// </summary>
        public long LastClaimedTime;
    }
}
