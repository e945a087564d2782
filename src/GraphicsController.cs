using UnityEngine;

/// <summary>
/// The screen size the game started with, before any quality switch changed the resolution.
/// </summary>
public static class GraphicsController
{
    public static readonly int OriginalScreenWidth = Screen.width;
    public static readonly int OriginalScreenHeight = Screen.height;
}
