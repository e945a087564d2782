/// <summary>
/// Build-wide settings.
/// </summary>
public static class GlobalSettings
{
    /// <summary>Online unless the build is made to play offline only; the menu's connection follows it.</summary>
    public static GlobalMode Mode = GlobalMode.ONLINE;
}
