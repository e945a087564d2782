/*
 * Shared command that sets the name through PlayerIdentityModule.ChangeNameBySocialNetwork. Unlike
 * the ChangeName command, it always returns null.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PlayerIdentityModule_ChangeNameBySocialNetwork : ISharedCommand
    {
        public string name;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<PlayerIdentityModule>().ChangeNameBySocialNetwork(name);
            return null;
        }
    }
}
