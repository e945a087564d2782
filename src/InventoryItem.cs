/// <summary>
/// An item the player owns, at the level it is upgraded to.
/// </summary>
public class InventoryItem
{
    public int level;
}
