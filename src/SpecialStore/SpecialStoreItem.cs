using System;

namespace SpecialStore
{
    /// <summary>
    /// An item sold in a special store; its price is the item's cost in the definitions' item table.
    /// </summary>
    [Serializable]
    public class SpecialStoreItem
    {
        public string itemId;
    }
}
