/*
 * Shared command that changes the player's name through PlayerIdentityModule and returns the
 * module's result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class PlayerIdentityModule_ChangeName : ISharedCommand
    {
        public string name;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<PlayerIdentityModule>().ChangeName(name);
        }
    }
}
