/// <summary>
/// How a battle ended, as the result banner shows it.
/// </summary>
public enum MissionStatus
{
    WIN,
    FAILED,
    RAID_WIN,
    RAID_LOSE
}
