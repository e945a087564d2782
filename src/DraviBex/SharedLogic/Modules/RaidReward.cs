using System.Collections.Generic;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// What the HQ raid gives when its reward is taken: the chest of the wave destroyed (from 1) and what it held.
    /// </summary>
    public class RaidReward
    {
        public int Wave;
        public string Chest;
        public List<ChestsRewardDef> Rewards;
    }
}
