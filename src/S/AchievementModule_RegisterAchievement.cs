/*
 * Shared command that passes achievementId to AchievementModule.RegisterAchievement on the given
 * logic and always returns null.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class AchievementModule_RegisterAchievement : ISharedCommand
    {
        public string achievementId;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<AchievementModule>().RegisterAchievement(achievementId);
            return null;
        }
    }
}
