/*
 * Shared command that buys the product id through HQRaidModule and returns the purchase result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_BuyProduct : ISharedCommand
    {
        public string id;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<HQRaidModule>().BuyProduct(id);
        }
    }
}
