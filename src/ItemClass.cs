/// <summary>
/// What an item is: the plane itself, its gun, its missiles, its camouflage or its trap. A loadout holds one of each.
/// </summary>
public enum ItemClass
{
    SHIP,
    PRIMARYWEAPON,
    SECONDARYWEAPON,
    COLOR,
    ABILITY
}
