/// <summary>
/// The game's currencies. Files name one currency in several ways, so each currency is one value and its other
/// names are aliases of it.
/// </summary>
public enum CurrencyType
{
    Soft = 0,
    SC = Soft,
    COIN = Soft,
    Money = Soft,
    RC = Soft,

    Hard = 1,
    HC = Hard,
    GOLD = Hard,
    Gold = Hard,
    Golden = Hard,

    Exp = 2,
    EXP = Exp,
    Experience = Exp,
    EXPIRIENSE = Exp,
    BB = Exp,

    Event = 3,
    EVENT = Event,

    RAD = 4,
    RaidEvent = RAD,

    // Not a currency to hold: a cost of this type is the level an item asks for.
    LEVEL = 5
}
