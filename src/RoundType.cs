/// <summary>
/// The kind of battle round. The numbers are the room property "prop" (1 deathmatch, 2 team deathmatch), and
/// GameMode.Mode uses the same numbers, so either enum casts to the other.
/// </summary>
public enum RoundType
{
    BB_DEATHMATCH = 1,
    BB_TEAMDEATHMATCH = 2,
    BB_SURVIVAL = 3,
    BB_MISSION = 4,
    HQ_RAID = 5
}
