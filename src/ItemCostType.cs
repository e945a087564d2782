/// <summary>
/// How an item is paid for: with the game's currencies (its CurrencyOffer's costs) or with real money in the store.
/// </summary>
public enum ItemCostType
{
    GameCurrency,
    RealMoney
}
