/*
 * Shared command that calls HQRaidTicketModule.ForceTicketTimeByAds with no arguments and always
 * returns null.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidTicketModule_ForceTicketTimeByAds : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<HQRaidTicketModule>().ForceTicketTimeByAds();
            return null;
        }
    }
}
