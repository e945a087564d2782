/*
 * Shared command that saves the given hp into HQRaidModule's short state and always returns null.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_SaveShortState : ISharedCommand
    {
        public float hp;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<HQRaidModule>().SaveShortState(hp);
            return null;
        }
    }
}
