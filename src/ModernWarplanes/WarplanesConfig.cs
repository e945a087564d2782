using DraviBex.ClientConfig;

namespace ModernWarplanes
{
    /// <summary>
    /// The game's settings asset, loaded from Resources/WarplanesConfig.
    /// </summary>
    public class WarplanesConfig : Config
    {
        /// <summary>
        /// Switches the in-game event off whatever its dates.
        /// </summary>
        public bool ForceDisableIngameEvent;

        /// <summary>
        /// Lists every plane in the hangar shop, including those not yet allowed.
        /// </summary>
        public bool ShowAllItemsInShop;
    }
}
