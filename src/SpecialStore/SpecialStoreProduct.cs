using System;

namespace SpecialStore
{
    /// <summary>
    /// A product of a special store, set up next to its items.
    /// </summary>
    [Serializable]
    public class SpecialStoreProduct
    {
    }
}
