using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Tickets that let the player into the HQ raid: bought, used, or their waiting time cut short by an ad.
    /// </summary>
    public class HQRaidTicketModule : SharedLogicModule
    {
        public bool BuyTicket()
        {
            // Tickets, their price and their waiting time come with the raid's rules; until then there are none.
            return false;
        }

        public bool UseTicket()
        {
            return false;
        }

        public void ForceTicketTimeByAds()
        {
            // No ticket waits until the raid's rules come.
        }

        /// <summary>
        /// Starts the raid over: level 0 and no stab HP or battle state kept (the HQRaidModule's fields).
        /// </summary>
        public void ResetRaid()
        {
            Profile.RaidLevel = 0;
            Profile.RaidStabHp = null;
            Profile.RaidHasVerifiedShortState = false;
        }
    }
}
