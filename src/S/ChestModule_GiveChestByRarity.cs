/*
 * Shared command that asks ChestModule for a chest of the given rarity number and returns its
 * result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class ChestModule_GiveChestByRarity : ISharedCommand
    {
        public int chestRarity;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<ChestModule>().GiveChestByRarity(chestRarity);
        }
    }
}
