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
}
