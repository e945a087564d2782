/// <summary>
/// How a projectile leaves its fire point: straight ahead, or dropped under the vehicle until it activates.
/// </summary>
public enum ProjectilLaunchType
{
    FORWARD,
    DROPDOWN
}
