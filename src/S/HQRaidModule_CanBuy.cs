/*
 * Shared command that asks HQRaidModule whether the product id can be bought and returns the
 * answer.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_CanBuy : ISharedCommand
    {
        public string id;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<HQRaidModule>().CanBuy(id);
        }
    }
}
