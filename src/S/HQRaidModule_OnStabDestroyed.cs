/*
 * Shared command that calls HQRaidModule.OnStabDestroyed without arguments and always returns null
 * to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_OnStabDestroyed : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<HQRaidModule>().OnStabDestroyed();
            return null;
        }
    }
}
