using System.Collections.Generic;
using System.Linq;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;
using DraviBex.SharedLogicClient;
using UnityDI;
using UnityEngine;

/// <summary>
/// The game's achievements by id. A reached one is claimed through the shared logic, which records it in the profile
/// and gives its reward once.
/// </summary>
public class AchievementSystem : MonoBehaviour
{
    [SerializeField] private List<Achievement> _achievements = new List<Achievement>();

    public Dictionary<string, Achievement> GetAchievementDictionary()
    {
        return _achievements.ToDictionary(x => x._id);
    }

    public bool IsClaimed(Achievement achievement)
    {
        return ContainerHolder.Container.Resolve<ISharedLogic>().GetModule<AchievementModule>().HaveAchievement(achievement._id);
    }

    /// <summary>
    /// Claims the achievement's reward if it is reached and not claimed yet.
    /// </summary>
    public void Claim(Achievement achievement)
    {
        if (achievement.Unlocked && !IsClaimed(achievement))
        {
            SharedLogicCommand.AchievementModule.RegisterAchievement(achievement._id);
        }
    }
}
