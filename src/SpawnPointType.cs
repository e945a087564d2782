/// <summary>
/// Where a spawn point puts what it spawns: in the air (aircraft, players) or on the water (ships).
/// </summary>
public enum SpawnPointType
{
    AIR,
    WATER
}
