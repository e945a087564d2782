/*
 * Shared command that gives the chest chestId through ChestModule and returns that call's result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class ChestModule_GiveChestById : ISharedCommand
    {
        public string chestId;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<ChestModule>().GiveChestById(chestId);
        }
    }
}
