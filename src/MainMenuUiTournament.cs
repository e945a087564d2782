/// <summary>
/// The tournament's fixed loadout: the aircraft, gun and missiles that the tournament options last chose, by item id,
/// handed to a tournament match when it is created.
/// </summary>
public static class MainMenuUiTournament
{
    public static string DefaultAicraft = "";
    public static string DefaultGun = "";
    public static string DefaultMissiles = "";
}
