using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Progress in the HQ raid: the level reached, the HP left to the enemy HQ's stab, the raid store and the
    /// tutorial.
    /// </summary>
    public class HQRaidModule : SharedLogicModule
    {
        /// <summary>
        /// Whether a battle's state was saved with SaveShortState and not reset since.
        /// </summary>
        public bool hasVerifiedShortState
        {
            get { return Profile.RaidHasVerifiedShortState; }
        }

        /// <summary>
        /// The raid level, from 0; one up each time the stab is destroyed.
        /// </summary>
        public int raidLevel
        {
            get { return Profile.RaidLevel; }
        }

        /// <summary>
        /// The HP left to the stab at this level; null while none is saved.
        /// </summary>
        public float? raidStabHp
        {
            get { return Profile.RaidStabHp; }
        }

        /// <summary>
        /// Whether the reward of the last stab destroyed waits to be taken.
        /// </summary>
        public bool hasReward
        {
            get { return Profile.RaidRewardWaiting; }
        }

        /// <summary>
        /// Gives the waiting reward once: the chest of the wave destroyed (Definitions.raidRewardsData, the last chest
        /// for the waves past them). Null when none waits.
        /// </summary>
        public RaidReward GiveReward()
        {
            if (!Profile.RaidRewardWaiting)
            {
                return null;
            }
            Profile.RaidRewardWaiting = false;
            var chests = Definitions.raidRewardsData;
            var chest = chests[System.Math.Min(Profile.RaidLevel, chests.Count) - 1];
            return new RaidReward { Rewards = Logic.GetModule<ChestModule>().GiveChestById(chest) };
        }

        /// <summary>
        /// The stab of this wave is destroyed: the next wave is reached, with a full stab, and this one's reward waits.
        /// </summary>
        public void OnStabDestroyed()
        {
            Profile.RaidRewardWaiting = true;
            Profile.RaidLevel++;
            Profile.RaidStabHp = null;
            Profile.RaidHasVerifiedShortState = false;
        }

        public void SaveShortState(float hp)
        {
            Profile.RaidStabHp = hp;
            Profile.RaidHasVerifiedShortState = true;
        }

        public void SaveStabHp(float hp)
        {
            Profile.RaidStabHp = hp;
        }

        public void ResetShortState()
        {
            Profile.RaidHasVerifiedShortState = false;
        }

        /// <summary>
        /// Whether the raid store's product can be bought: an item priced in RaidEvent, not owned yet, whose whole price
        /// the player holds.
        /// </summary>
        public bool CanBuy(string id)
        {
            var item = Definitions.itemsData.Find(x => x.Id == id);
            return item != null && item.Costs.Exists(x => x.Type == CurrencyType.RaidEvent) && !Profile.Properties.Contains(id)
                && item.Costs.TrueForAll(x => x.Type == CurrencyType.LEVEL || Logic.GetModule<MoneyModule>().GetBalance(x.Type) >= x.Cost);
        }

        /// <summary>
        /// Takes the product's price and gives the player the item, once; false when it can't be bought.
        /// </summary>
        public bool BuyProduct(string id)
        {
            if (!CanBuy(id))
            {
                return false;
            }
            Logic.GetModule<MoneyModule>().Pay(Definitions.itemsData.Find(x => x.Id == id).Costs);
            Profile.Properties.Add(id);
            return true;
        }

        public void FinishTutorial()
        {
            Profile.RaidTutorialFinished = true;
        }
    }
}
