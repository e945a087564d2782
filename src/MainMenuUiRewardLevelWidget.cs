/*
 * Shows a level's rank icon, its number and its experience threshold as read from BB_PlayerInfo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MainMenuUiRewardLevelWidget : MonoBehaviour
{
    public Image _levelImage;
    public Text _levelText;
    public Text _levelExpiriencesCap;

    public void SetLevel(int level)
    {
        _levelImage.sprite = Utilities.GetRankIcon(level);
        _levelText.text = level.ToString();
        _levelExpiriencesCap.text = BB_PlayerInfo.instance.GetRankExpiriences(level).ToString();
    }
}
