using I2.Loc;
using UnityEngine;

/// <summary>
/// One achievement (an asset under Resources/Achievements): reached once the player's statistic _statistic counts
/// _target. Its name and description are the terms "Achievement_&lt;id&gt;" and "Achievement_&lt;id&gt;_Description".
/// </summary>
public class Achievement : ScriptableObject
{
    public string _id;
    public Sprite _icon;
    public string _statistic;
    public int _target;

    /// <summary>
    /// The share of the target reached, 0..1.
    /// </summary>
    public float Procent
    {
        get { return Mathf.Clamp01((float)StatisticTracker.Instance.GetLabel(_statistic)._value / _target); }
    }

    public bool Unlocked
    {
        get { return Procent >= 1f; }
    }

    public string GetLocalizedName()
    {
        return ScriptLocalization.Get("Achievement_" + _id);
    }

    public string GetLocalizedDescription()
    {
        return ScriptLocalization.Get("Achievement_" + _id + "_Description");
    }
}
