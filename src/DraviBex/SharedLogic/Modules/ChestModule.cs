using System.Collections.Generic;
using DraviBex.SharedLogicBase;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Chests, given by id or by rarity, each opening into a list of rewards.
    /// </summary>
    public class ChestModule : SharedLogicModule
    {
        public List<ChestsRewardDef> GiveChestById(string chestId)
        {
            // The chests' contents come with the chests' rules; until then a chest holds nothing.
            return new List<ChestsRewardDef>();
        }

        public List<ChestsRewardDef> GiveChestByRarity(int chestRarity)
        {
            return new List<ChestsRewardDef>();
        }
    }
}
