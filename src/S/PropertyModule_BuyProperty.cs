/*
 * Shared command that buys the property propertyId through PropertyModule. It always returns null,
 * whatever the purchase does.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PropertyModule_BuyProperty : ISharedCommand
    {
        public string propertyId;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<PropertyModule>().BuyProperty(propertyId);
            return null;
        }
    }
}
