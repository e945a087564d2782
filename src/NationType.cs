/// <summary>
/// The nation that builds a plane; items that belong to no nation have NONE.
/// </summary>
public enum NationType
{
    NONE,
    USA,
    RUSSIA,
    CHINA,
    EUROPE
}
