/*
 * Shared command that calls UpgradesModule.Force and returns what that call gives back.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class UpgradesModule_Force : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<UpgradesModule>().Force();
        }
    }
}
