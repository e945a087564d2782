/*
 * Shared command that marks HQRaidModule's tutorial finished. It always returns null, passing
 * nothing back.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_FinishTutorial : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<HQRaidModule>().FinishTutorial();
            return null;
        }
    }
}
