/*
 * Shared command that buys upgrade itemId at the given level through UpgradesModule and returns
 * the result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class UpgradesModule_BuyUpgrade : ISharedCommand
    {
        public string itemId;
        public int level;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<UpgradesModule>().BuyUpgrade(itemId, level);
        }
    }
}
