/// <summary>
/// Whether an item is one of the game's unique items.
/// </summary>
public enum ItemUniqueType
{
    COMMON,
    UNIQUE
}
