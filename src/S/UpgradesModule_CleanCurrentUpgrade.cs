/*
 * Shared command that clears UpgradesModule's current upgrade. It always returns null to its
 * caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class UpgradesModule_CleanCurrentUpgrade : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<UpgradesModule>().CleanCurrentUpgrade();
            return null;
        }
    }
}
