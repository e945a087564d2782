using System.Collections.Generic;

namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// One chest (table "chestsData"): its rarity and the rewards that it opens into.
    /// </summary>
    public class ChestDef
    {
        public string Id;
        public int Rarity;
        public List<ChestsRewardDef> Rewards = new List<ChestsRewardDef>();
    }
}
