using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The achievements the player has reached.
    /// </summary>
    public class AchievementModule : SharedLogicModule
    {
        /// <summary>
        /// Records the achievement once; its reward comes with the achievements' rules.
        /// </summary>
        public void RegisterAchievement(string achievementId)
        {
            if (!Profile.Achievements.Contains(achievementId))
            {
                Profile.Achievements.Add(achievementId);
            }
        }
    }
}
