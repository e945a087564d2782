/*
 * Shared command that resets HQRaidModule's short state and always returns null, whatever the
 * outcome.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_ResetShortState : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<HQRaidModule>().ResetShortState();
            return null;
        }
    }
}
