/// <summary>
/// Where the player is: in the loadout menu or in a mission (a battle). NONE until the state machine has looked.
/// </summary>
public enum LegionState
{
    NONE,
    IN_LODOUT,
    IN_CONTRACT
}
