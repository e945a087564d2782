/*
 * Shared command that resets the raid through HQRaidTicketModule. It always returns null to its
 * caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidTicketModule_ResetRaid : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<HQRaidTicketModule>().ResetRaid();
            return null;
        }
    }
}
