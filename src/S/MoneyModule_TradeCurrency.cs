/*
 * Shared command that trades currency by the given id through MoneyModule and returns the trade
 * result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class MoneyModule_TradeCurrency : ISharedCommand
    {
        public string id;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<MoneyModule>().TradeCurrency(id);
        }
    }
}
