/*
 * Shared command that spends a ticket through HQRaidTicketModule and returns what UseTicket gives
 * back.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidTicketModule_UseTicket : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<HQRaidTicketModule>().UseTicket();
        }
    }
}
