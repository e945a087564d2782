/// <summary>
/// The game types that the main menu's play panel offers.
/// </summary>
public enum GameTypeMode
{
    TUTORIAL,
    SURVIVAL,
    ONLINE,
    TDM,
    RADAR,
    RAID
}
