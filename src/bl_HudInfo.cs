using System;
using UnityEngine;

/// <summary>
/// What bl_HudManager draws over one target: the target, its icon, colour, text and distance; a pulsing marker fades
/// in and out (tip tells which way it goes now).
/// </summary>
[Serializable]
public class bl_HudInfo
{
    public Transform m_Target;
    public Sprite sprite;
    public Color m_Color = Color.red;
    public string m_Text;
    public bool ShowDistance = true;
    public bool Hide;
    public bool isPalpitin;
    /// <summary>How far the marker is drawn at all; 0 or less makes no marker.</summary>
    public float m_ResizeDistanceStart = 2000f;
    [NonSerialized] public bool tip;
}
