using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The price of the item on the same prefab: one cost per currency, and a LEVEL cost for the player level it asks for;
/// a real-money item is sold in the store instead.
/// </summary>
public class CurrencyOffer : MonoBehaviour
{
    public List<CurrencyCost> _costsList = new List<CurrencyCost>();
    public ItemCostType _costType;

    public List<CurrencyCost> GetCosts()
    {
        return _costsList;
    }

    /// <summary>
    /// The cost in that currency; null when the item asks none of it.
    /// </summary>
    public CurrencyCost GetCostByType(CurrencyType type)
    {
        return _costsList.Find(x => x.Type == type);
    }

    /// <summary>
    /// The player level the item asks for; 0 when it asks for none.
    /// </summary>
    public int GetLevelLock()
    {
        CurrencyCost cost = _costsList.Find(x => x.Type == CurrencyType.LEVEL);

        return cost != null ? cost.Cost : 0;
    }
}
