/*
 * Draws a skill's level as a row of bars. Every set of Level paints all bars black, then the first
 * Level bars green, e.g. Level 2 with four bars gives green, green, black, black.
 */
using System.Collections.Generic;
using TorteVan.Utils;
using UnityEngine;
using UnityEngine.UI;

public class SkillLevelUI : MonoBehaviour
{
    public List<RectTransform> Rects;
    private int _level;

    public int Level
    {
        get => _level;
        set
        {
            _level = value;
            OnLevelSeted();
        }
    }

    void HideAllLevels()
    {
        foreach (RectTransform rectTransform in Rects)
        {
            rectTransform.GetComponentSafe<Image>().color = Color.black;
        }
    }

    void OnLevelSeted()
    {
        HideAllLevels();
        // Level must not exceed the number of Rects, or indexing past the list throws.
        for (int i = 0; i < Level; i++)
        {
            Rects[i].GetComponentSafe<Image>().color = Color.green;
        }
    }
    
}
