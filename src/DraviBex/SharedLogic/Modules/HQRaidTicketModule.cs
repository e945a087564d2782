using System;
using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Tickets that let the player into the HQ raid, one a raid: "raidTickets" at most (Settingss); each one spent comes
    /// back "raidTicketTime" seconds after the one before it. One can be bought for "raidTicketPrice" hard currency, or
    /// its waiting time cut short by an ad.
    /// </summary>
    public class HQRaidTicketModule : SharedLogicModule
    {
        public int maxTickets
        {
            get { return Setting("raidTickets"); }
        }

        /// <summary>
        /// The tickets held at that time.
        /// </summary>
        public int GetTickets(DateTime now)
        {
            return maxTickets - Profile.RaidTicketsSpent + Back(now);
        }

        /// <summary>
        /// The time until the next ticket comes back; null while every ticket is held.
        /// </summary>
        public TimeSpan? GetTicketTime(DateTime now)
        {
            int back = Back(now);
            if (back == Profile.RaidTicketsSpent)
            {
                return null;
            }
            return TimeSpan.FromTicks(Profile.RaidTicketTime - now.Ticks) + TimeSpan.FromSeconds((back + 1) * Setting("raidTicketTime"));
        }

        public bool BuyTicket()
        {
            Refresh();
            if (Profile.RaidTicketsSpent == 0 || !Logic.GetModule<MoneyModule>().Pay(CurrencyType.Hard, Setting("raidTicketPrice")))
            {
                return false;
            }
            Profile.RaidTicketsSpent--;
            return true;
        }

        /// <summary>
        /// Spends a ticket if one is held; the first one spent starts the clock of their coming back.
        /// </summary>
        public bool UseTicket()
        {
            Refresh();
            if (Profile.RaidTicketsSpent >= maxTickets)
            {
                return false;
            }
            if (Profile.RaidTicketsSpent++ == 0)
            {
                Profile.RaidTicketTime = Logic.Now.Ticks;
            }
            return true;
        }

        /// <summary>
        /// The ticket waited for comes at once, and the next one's wait starts now.
        /// </summary>
        public void ForceTicketTimeByAds()
        {
            Refresh();
            if (Profile.RaidTicketsSpent > 0)
            {
                Profile.RaidTicketsSpent--;
                Profile.RaidTicketTime = Logic.Now.Ticks;
            }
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

        /// <summary>
        /// Takes back the tickets whose time has come; the clock moves on by their time.
        /// </summary>
        private void Refresh()
        {
            int back = Back(Logic.Now);
            Profile.RaidTicketsSpent -= back;
            Profile.RaidTicketTime += TimeSpan.FromSeconds(back * Setting("raidTicketTime")).Ticks;
        }

        private int Back(DateTime now)
        {
            long waited = (now.Ticks - Profile.RaidTicketTime) / TimeSpan.TicksPerSecond;
            return Profile.RaidTicketsSpent == 0 ? 0 : (int)Math.Min(Profile.RaidTicketsSpent, waited / Setting("raidTicketTime"));
        }

        private int Setting(string id)
        {
            return (int)Definitions.Settingss.Find(x => x.id == id).value;
        }
    }
}
