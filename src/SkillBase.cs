using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;

/// <summary>
/// One skill of the pilot (Resources/Skills/&lt;id&gt;): its name and description terms, its icon, the skill points that
/// a level costs and its highest level. The level reached is kept in the player's prefs under Skill_&lt;id&gt;.
/// </summary>
public class SkillBase : ScriptableObject
{
    public Sprite _icon;
    public int _cost = 1;
    public int _maxLevel = 5;
    [SerializeField] private string _nameKey;
    [SerializeField] private string _descriptionKey;

    public int Level
    {
        get { return ObscuredPrefs.GetInt("Skill_" + name); }
        private set { ObscuredPrefs.SetInt("Skill_" + name, value); }
    }

    /// <summary>
    /// A skill is learnt from its first level on.
    /// </summary>
    public bool Unlocked
    {
        get { return Level > 0; }
    }

    public string GetLocalizedName()
    {
        return ScriptLocalization.Get(_nameKey);
    }

    public string GetLocalizedDescription()
    {
        return ScriptLocalization.Get(_descriptionKey);
    }

    public bool CanIncreseNextLevel()
    {
        return Level < _maxLevel;
    }

    /// <summary>
    /// Raises the level by one and tells the skills page (OnIncreseCompleted); at the highest level it fails.
    /// </summary>
    public void IncreseSkill()
    {
        var skillsPage = Object.FindObjectOfType<SkillUIBehaviour>();
        if (!CanIncreseNextLevel())
        {
            skillsPage.OnIncreseFailed();
            return;
        }
        Level++;
        skillsPage.OnIncreseCompleted();
    }
}
