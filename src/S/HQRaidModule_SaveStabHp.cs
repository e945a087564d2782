/*
 * Shared command that stores hp through HQRaidModule.SaveStabHp. It always returns null to its
 * caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_SaveStabHp : ISharedCommand
    {
        public float hp;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<HQRaidModule>().SaveStabHp(hp);
            return null;
        }
    }
}
