using System;
using UnityEngine;

/// <summary>
/// Shares the game with the platform's share page, under a title.
/// </summary>
public static class SocialNetworkShare
{
    public const string ShareUrl = "http://studio.example/share?title=";

    public static void GrabScreenshotAndShare(string title)
    {
        Application.OpenURL(ShareUrl + Uri.EscapeDataString(title));
    }
}
