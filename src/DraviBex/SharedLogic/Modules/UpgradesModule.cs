using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Timed upgrades of the player's items: buying one, finishing it at once (Force), and clearing it when done.
    /// </summary>
    public class UpgradesModule : SharedLogicModule
    {
        public bool BuyUpgrade(string itemId, int level)
        {
            // Prices and upgrade times come with the upgrades' rules; until then nothing is bought.
            return false;
        }

        public bool BuyAndForceUpgrade(string itemId, int level)
        {
            return false;
        }

        public bool Force()
        {
            return false;
        }

        public void ForceByAds()
        {
            // No upgrade runs until the upgrades' rules come, so there is none to finish.
        }

        public void CleanCurrentUpgrade()
        {
            // No upgrade is kept until the upgrades' rules come, so there is none to clear.
        }
    }
}
