using System.Collections.Generic;
using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The player's balance of each currency.
    /// </summary>
    public class MoneyModule : SharedLogicModule
    {
        /// <summary>
        /// Takes amount of the currency if the player has that much; otherwise takes nothing and gives false.
        /// </summary>
        public bool Pay(CurrencyType currency, int amount)
        {
            int balance = GetBalance(currency);
            if (balance < amount)
            {
                return false;
            }
            Profile.Currencies[currency] = balance - amount;
            return true;
        }

        /// <summary>
        /// Takes every cost if the player has enough of each; otherwise takes nothing and gives false. A LEVEL cost is
        /// the level asked for, not a payment.
        /// </summary>
        public bool Pay(List<CurrencyCost> costs)
        {
            costs = costs.FindAll(x => x.Type != CurrencyType.LEVEL);
            if (costs.Exists(x => GetBalance(x.Type) < x.Cost))
            {
                return false;
            }
            costs.ForEach(x => Pay(x.Type, x.Cost));
            return true;
        }

        /// <summary>
        /// The player's balance of the currency; 0 for one never held.
        /// </summary>
        public int GetBalance(CurrencyType currency)
        {
            int balance;
            Profile.Currencies.TryGetValue(currency, out balance);
            return balance;
        }

        public void Give(CurrencyType currency, int amount)
        {
            Profile.Currencies[currency] = GetBalance(currency) + amount;
        }

        /// <summary>
        /// Makes the trade of that id if the player can pay for it; an unknown trade is not made.
        /// </summary>
        public bool TradeCurrency(string id)
        {
            var trade = Definitions.CurrencyTradeDefs.Find(x => x.Id == id);
            if (trade == null || !Pay(trade.PayCurrency, trade.PayAmount))
            {
                return false;
            }
            Give(trade.ReceiveCurrency, trade.ReceiveAmount);
            return true;
        }

        /// <summary>
        /// A new event starts with no event currency.
        /// </summary>
        public void ResetEventCurrency()
        {
            Profile.Currencies[CurrencyType.Event] = 0;
        }
    }
}
