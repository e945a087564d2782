using DraviBex.SharedLogic.Modules;
using UnityEngine;

namespace ModernWarplanes
{
    /// <summary>
    /// Converts the rewards described in the game's definitions into the reward items that the game shows and grants.
    /// </summary>
    public class RewardConverter
    {
        public RewardItem ConvertInfoRewardToItem(RewardItemInfo info)
        {
            return new RewardItem
            {
                _name = info.Name,
                _icon = Resources.Load<Sprite>(info.Icon),
                _EarningMoney = info.Rewards.ConvertAll(x => new CurrencyCost { Type = x.Type, Cost = x.Cost }),
                _rewardMultiplayer = info.Multiplier,
                _rewardLevel = info.Level
            };
        }
    }
}
