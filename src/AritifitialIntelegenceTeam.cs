/// <summary>
/// The side of a computer-controlled unit: an enemy of the local player, or an ally on the local player's team.
/// </summary>
public enum AritifitialIntelegenceTeam
{
    ENEMY,
    ALLY
}
