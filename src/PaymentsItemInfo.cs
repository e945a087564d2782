/// <summary>
/// A portal item as the portal sells it: its title and its price in the portal's currency.
/// </summary>
public class PaymentsItemInfo
{
	public string title;
	public int price;
}
