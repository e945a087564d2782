/*
 * Shared command that buys and forces upgrade itemId at level through UpgradesModule, returning
 * its result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class UpgradesModule_BuyAndForceUpgrade : ISharedCommand
    {
        public string itemId;
        public int level;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<UpgradesModule>().BuyAndForceUpgrade(itemId, level);
        }
    }
}
