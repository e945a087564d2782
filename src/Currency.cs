using DraviBex.SharedLogic.Modules;
using UnityEngine;

/// <summary>
/// One currency of the player's wallet. Value is read from the shared logic each time, so it is always the
/// current balance.
/// </summary>
public class Currency
{
    private readonly MoneyModule _money;

    public Currency(CurrencyType type, MoneyModule money)
    {
        Type = type;
        _money = money;
    }

    public CurrencyType Type { get; private set; }

    public int Value
    {
        get { return _money.GetBalance(Type); }
    }

    /// <summary>
    /// The small icon shown beside an amount, from Resources/Currencies/&lt;type&gt;.
    /// </summary>
    public Sprite Icon
    {
        get { return Resources.Load<Sprite>("Currencies/" + Type); }
    }

    /// <summary>
    /// The colour of the currency's amounts: gold for the hard currency, white for the others.
    /// </summary>
    public Color Color
    {
        get { return Type == CurrencyType.Hard ? new Color(1f, 0.84f, 0f) : Color.white; }
    }

    /// <summary>
    /// The big picture of the currency, from Resources/Currencies/&lt;type&gt;Big.
    /// </summary>
    public Sprite BigIcon
    {
        get { return Resources.Load<Sprite>("Currencies/" + Type + "Big"); }
    }
}
