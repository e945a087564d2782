using System.Collections.Generic;

namespace DraviBex.SharedLogic
{
    /// <summary>
    /// One item of the item table: its id, its prefab (a Resources path), class, nation, name and price.
    /// </summary>
    public class ItemDef
    {
        public string Id;
        public string Prefab;
        public ItemClass Class;
        public NationType Nation;
        public string Name;
        public bool Hidden;

        /// <summary>
        /// The store product that sells a real-money item; null for an item bought with the game's currencies.
        /// </summary>
        public string PackageId;
        public List<CurrencyCost> Costs = new List<CurrencyCost>();
    }
}
