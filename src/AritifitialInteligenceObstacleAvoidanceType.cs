/// <summary>
/// How an AI unit checks its path: SHOOTRAYS casts a forward ray every 2 s.
/// </summary>
public enum AritifitialInteligenceObstacleAvoidanceType
{
    SHOOTRAYS
}
