/// <summary>
/// The order an AI unit gives itself when its queue is empty: patrol to a random point, or attack its current target.
/// </summary>
public enum AritifitialInteligenceBehaviour
{
    PATROL_AND_ATTACK,
    ATTACK
}
