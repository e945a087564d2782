using System;

namespace SpecialStore
{
    /// <summary>
    /// An item sold in a special store, priced in the store's currency.
    /// </summary>
    [Serializable]
    public class SpecialStoreItem
    {
        public string itemId;
        public int price;
    }
}
