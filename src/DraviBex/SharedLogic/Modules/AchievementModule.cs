using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The achievements whose rewards the player has claimed. The client claims one once its statistics reach it (the
    /// statistics are kept on the device, so this side cannot count them).
    /// </summary>
    public class AchievementModule : SharedLogicModule
    {
        /// <summary>
        /// Records the achievement and gives its rewards, once.
        /// </summary>
        public void RegisterAchievement(string achievementId)
        {
            if (HaveAchievement(achievementId))
            {
                return;
            }
            Profile.Achievements.Add(achievementId);
            var money = Logic.GetModule<MoneyModule>();
            Definitions.AchievementRewardDefs.FindAll(x => x.Tag == achievementId).ForEach(x => money.Give(x.Type, x.Amount));
        }

        public bool HaveAchievement(string achievementId)
        {
            return Profile.Achievements.Contains(achievementId);
        }
    }
}
