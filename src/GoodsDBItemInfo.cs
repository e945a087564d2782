/// <summary>
/// An item of the game's goods for sale on the portal; name is the item id the portal knows it by.
/// </summary>
public class GoodsDBItemInfo
{
	public string name;
}
