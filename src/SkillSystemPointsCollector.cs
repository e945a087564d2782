using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pilot's skill points, kept in the player's prefs: one comes with each player level reached, others from
/// watched ads; raising a skill spends them. Its text shows the points held.
/// </summary>
public class SkillSystemPointsCollector : MonoBehaviour
{
    private const string PointsKey = "SkillPoints";
    private const string LevelKey = "SkillPointsLevel";

    [SerializeField] private Text _pointsText;

    public int SkillPoints
    {
        get { return ObscuredPrefs.GetInt(PointsKey); }
        set { ObscuredPrefs.SetInt(PointsKey, value); }
    }

    /// <summary>
    /// Adds a point for each level reached since the last one counted (level 1 at first).
    /// </summary>
    void Start()
    {
        int level = BB_PlayerInfo.instance.playerLevel;
        int counted = Mathf.Max(1, ObscuredPrefs.GetInt(LevelKey));
        if (level > counted)
        {
            SkillPoints += level - counted;
            ObscuredPrefs.SetInt(LevelKey, level);
        }
    }

    void Update()
    {
        _pointsText.text = ScriptLocalization.Get("SkillPoints") + " " + SkillPoints;
    }

    public void SellPonts(int points)
    {
        SkillPoints -= points;
    }
}
