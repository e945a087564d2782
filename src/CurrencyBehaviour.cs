using DraviBex.SharedLogic.Modules;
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
    /// Gives the player an amount of the currency; source names what paid it (for the log).
    /// </summary>
    public void AddCurrency(CurrencyType type, int amount, string source)
    {
        ContainerHolder.Container.Resolve<MoneyModule>().Give(type, amount);
        Debug.Log("Currency +" + amount + " " + type + " (" + source + ")");
    }
}
