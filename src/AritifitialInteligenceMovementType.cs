/// <summary>
/// How an AI unit moves: along a NavMeshAgent, or by steering its vehicle's controls (aircraft).
/// </summary>
public enum AritifitialInteligenceMovementType
{
    NAVMESH,
    VEHICLE
}
