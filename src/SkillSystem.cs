using UnityEngine;

/// <summary>
/// The pilot's skills, each by its id from Resources/Skills.
/// </summary>
public class SkillSystem : MonoBehaviour
{
    public SkillBase GetSkill(string id)
    {
        return Resources.Load<SkillBase>("Skills/" + id);
    }
}
