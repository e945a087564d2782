/// <summary>
/// What an AI unit is: aircraft patrol at the scene's flight height, ships on the water.
/// </summary>
public enum AritifitialInteligenceType
{
    AIRCRAFT,
    SHIP
}
