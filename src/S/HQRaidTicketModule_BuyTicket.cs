/*
 * Shared command that buys a ticket through HQRaidTicketModule and returns the module's purchase
 * result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidTicketModule_BuyTicket : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<HQRaidTicketModule>().BuyTicket();
        }
    }
}
