/*
 * Shared command that resets MoneyModule's event currency. It always returns null to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class MoneyModule_ResetEventCurrency : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<MoneyModule>().ResetEventCurrency();
            return null;
        }
    }
}
