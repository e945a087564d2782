/// <summary>
/// What the anti-cheat has found in this session; either closes the online modes.
/// </summary>
public static class AntiCheat
{
    public static bool CheatDetected;
    public static bool _speedHackDetected;
}
