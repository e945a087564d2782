using System;
using System.Collections.Generic;
using LT.Battle;
using UnityEngine;

/// <summary>
/// A reward earned in a battle: its name, icon, the currencies it gave and how many times it was earned.
/// </summary>
[Serializable]
public class RewardItem : IRewardItem
{
    public string _name;
    public Sprite _icon;
    public List<CurrencyCost> _EarningMoney = new List<CurrencyCost>();
    public float _rewardMultiplayer = 1f;
    public int _rewardLevel;

    int _count;

    public Sprite GetIcon()
    {
        return _icon;
    }

    public string GetName()
    {
        return _name;
    }

    public bool DisplayMultiplayer()
    {
        return _rewardMultiplayer > 1f;
    }

    public float GetRewardMultiplayer()
    {
        return _rewardMultiplayer;
    }

    public int GetRewardLevel()
    {
        return _rewardLevel;
    }

    public int GetRewardCount()
    {
        return _count;
    }

    public void IncermentCount()
    {
        _count++;
    }
}
