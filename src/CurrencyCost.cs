/// <summary>
/// An amount of one currency; of type LEVEL it is the player level asked for.
/// </summary>
[System.Serializable]
public class CurrencyCost
{
    public CurrencyType Type;
    public int Cost;
}
