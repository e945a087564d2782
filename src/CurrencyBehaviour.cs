using System.Linq;
using DraviBex.SharedLogic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using UnityDI;
using UnityEngine;

/// <summary>
/// The player's currencies; the one in the loaded scene is reachable as instance.
/// </summary>
public class CurrencyBehaviour : MonoBehaviour
{
    public static CurrencyBehaviour instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The player's currency of that type, as the shared logic's MoneyModule holds it.
    /// </summary>
    public Currency GetCurency(CurrencyType type)
    {
        return new Currency(type, ContainerHolder.Container.Resolve<MoneyModule>());
    }

    /// <summary>
    /// Gives the player an amount of the currency for watching an ad; source names what paid it (for the log). It goes
    /// through the shared command of the premium shop's item available by ads that pays that amount of that currency,
    /// so that the backend's copy of the profile gets it too.
    /// </summary>
    public void AddCurrency(CurrencyType type, int amount, string source)
    {
        var item = ContainerHolder.Container.Resolve<Definitions>().WarplanesPremiumShopItemDefDict
            .First(x => x.Value.AvailableByAds && x.Value.Currency == type && x.Value.Amount == amount);
        SharedLogicCommand.WarplanesPremiumShop.GiveRewardForWatchingAds(item.Key);
        Debug.Log("Currency +" + amount + " " + type + " (" + source + ")");
    }
}
