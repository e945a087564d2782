using System;
using UnityEngine;

/// <summary>
/// How a target shows on the HUD: its indicator's icon colour (red for an enemy, green for an ally), and whether the
/// indicator stays on the screen's edge, with its distance, while the target is off screen.
/// </summary>
[Serializable]
public class HudNavigationElement
{
    [Serializable]
    public class IndicatorIcon
    {
        public Color color = Color.red;
    }

    [Serializable]
    public class IndicatorPrefab
    {
        public IndicatorIcon icon = new IndicatorIcon();
    }

    public bool useIndicatorDistanceText = true;
    public bool showOffscreenIndicator = true;
    public bool showOffscreenIndicatorDistance = true;
    public IndicatorPrefab Indicator = new IndicatorPrefab();
}
