/*
 * Shared command that passes developerPayload on to WarplanesPremiumShop.SetDeveloperPayload. It
 * always returns null to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PremiumShopModule_SetDeveloperPayload : ISharedCommand
    {
        public string developerPayload;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<WarplanesPremiumShop>().SetDeveloperPayload(developerPayload);
            return null;
        }
    }
}
