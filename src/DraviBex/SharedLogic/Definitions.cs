using System.Collections.Generic;
using SharedLogicBase.Sources;

namespace DraviBex.SharedLogic
{
    /// <summary>
    /// The game's data that the shared rules read: the same on the client and on the backend.
    /// </summary>
    public class Definitions : IGameDefinitions
    {
        public List<CurrencyTradeDef> CurrencyTradeDefs;
        public List<PropertyDef> PropertyDefs;
        public Dictionary<string, WarplanesPremiumShopItemDef> WarplanesPremiumShopItemDefDict;
    }
}
