using System.Collections.Generic;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// What the HQ raid gives when its reward is taken: what the chest of the wave destroyed held.
    /// </summary>
    public class RaidReward
    {
        public List<ChestsRewardDef> Rewards;
    }
}
