/*
 * Shared command that claims skuId together with its purchase receipt through WarplanesPremiumShop
 * and always returns null.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PremiumShopModule_ClaimItem : ISharedCommand
    {
        public string skuId;
        public UnityPurchaseReceipt receipt;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<WarplanesPremiumShop>().ClaimItem(skuId, receipt);
            return null;
        }
    }
}
