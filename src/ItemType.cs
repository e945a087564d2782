/// <summary>
/// A slot of the last equipped loadout: the plane, its gun, its missiles and its camouflage.
/// </summary>
public enum ItemType
{
    SHIP,
    PRIMARYGUN,
    SECONDARYGUN,
    COLOR
}
