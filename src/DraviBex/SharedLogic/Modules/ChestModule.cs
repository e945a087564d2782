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
        /// <summary>
        /// Gives each reward of the chest (Definitions.chestsData) into the profile; an unknown chest gives nothing.
        /// </summary>
        public List<ChestsRewardDef> GiveChestById(string chestId)
        {
            var chest = Definitions.chestsData.Find(x => x.Id == chestId);
            if (chest == null)
            {
                return new List<ChestsRewardDef>();
            }
            chest.Rewards.ForEach(x => Logic.GetModule<MoneyModule>().Give(x.Type, x.Amount));
            return chest.Rewards;
        }

        /// <summary>
        /// Gives the first chest of that rarity; none of it gives nothing.
        /// </summary>
        public List<ChestsRewardDef> GiveChestByRarity(int chestRarity)
        {
            var chest = Definitions.chestsData.Find(x => x.Rarity == chestRarity);
            return chest == null ? new List<ChestsRewardDef>() : GiveChestById(chest.Id);
        }
    }
}
