/// <summary>
/// What a spawn point is for: enemy aircraft in the air, ships on the water, or the players' planes.
/// </summary>
public enum SpawnPointType
{
    AIR,
    WATER,
    PLAYER
}
