/*
 * Builds an empty UserProfile and the definitions held by a new DefinitionsContainer, then wraps
 * them in GameSharedLogic. Each command goes through as a serialized container, so the tests see
 * only what the shared rules do to the profile and what they return. Tests write balances straight
 * into the profile, run commands, then read back the profile or a module's getters.
 */
using System.Collections.Generic;
using System.Linq;
using DraviBex.SharedLogic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;
using DraviBex.UniversalSerializer;
using ModernWarplanes.Definitions;
using S;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shared rules, run as the client and the backend run them: a serialized command through GameSharedLogic.</summary>
    public class SharedLogicRulesTests : GameHost
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from an empty profile
        /// and fresh logic.
        /// </summary>
        private readonly UserProfile _profile = new UserProfile();
        private readonly Definitions _definitions;
        private readonly GameSharedLogic _logic;

        public SharedLogicRulesTests()
        {
            _definitions = new GameObject("Definitions").AddComponent<DefinitionsContainer>().data;
            _logic = new GameSharedLogic(_profile, _definitions);
        }

        private object Execute(ISharedCommand command)
        {
            // Looks up the command id by the command's runtime type in SharedCommands.Types; First
            // throws if the type is not registered.
            var id = SharedCommands.Types.First(x => x.Value == command.GetType()).Key;
            return _logic.Execute(new CommandContainer { CommandId = id, CommandData = Serializer.Serialize(command) });
        }

        private int ProfileBalance(CurrencyType currency)
        {
            // TryGetValue leaves balance at 0 when the currency has no entry, so an unset currency
            // reads as 0.
            int balance;
            _profile.Currencies.TryGetValue(currency, out balance);
            return balance;
        }

        [Fact]
        public void ATradeMovesItsDefinedAmountsOnlyWhenThePlayerCanPay()
        {
            var trade = _definitions.CurrencyTradeDefs.First(x => x.PayCurrency == CurrencyType.Hard && x.ReceiveCurrency == CurrencyType.Soft);
            // The balance is one more than the price, so 1 is left after the first trade. The test
            // asserts that the second trade then fails and changes nothing.
            _profile.Currencies[CurrencyType.Hard] = trade.PayAmount + 1;

            Assert.Equal(true, Execute(new MoneyModule_TradeCurrency { id = trade.Id }));
            Assert.Equal(1, ProfileBalance(CurrencyType.Hard));
            Assert.Equal(trade.ReceiveAmount, ProfileBalance(CurrencyType.Soft));

            Assert.Equal(false, Execute(new MoneyModule_TradeCurrency { id = trade.Id }));
            // An unknown trade id is refused with false rather than an exception, and neither
            // balance moves.
            Assert.Equal(false, Execute(new MoneyModule_TradeCurrency { id = "no_such_trade" }));
            Assert.Equal(1, ProfileBalance(CurrencyType.Hard));
            Assert.Equal(trade.ReceiveAmount, ProfileBalance(CurrencyType.Soft));
        }

        [Fact]
        public void ResettingTheEventCurrencyLeavesTheOthers()
        {
            _profile.Currencies[CurrencyType.EVENT] = 40;
            _profile.Currencies[CurrencyType.Money] = 300;

            // The reset brings the event balance to 0 while the other currency keeps its 300.
            Execute(new MoneyModule_ResetEventCurrency());

            Assert.Equal(0, ProfileBalance(CurrencyType.Event));
            Assert.Equal(300, ProfileBalance(CurrencyType.Soft));
        }

        [Fact]
        public void ADailyRewardIsPaidAndThePremiumDailyBonusRunsWhilePremiumDoes()
        {
            // Starting from an empty profile, a daily reward of 5 hard currency leaves exactly 5.
            Execute(new RewardModule_GiveDailyReward { reward = new CurrencyCostSharedLogic { Type = CurrencyType.Hard, Cost = 5 } });
            Assert.Equal(5, ProfileBalance(CurrencyType.Hard));

            var premium = _logic.GetModule<SubscribePremiumModule>();
            Assert.False(premium.GetIsPremiumDailyBonusActive(_logic.Now));
            // With no end time set the bonus is inactive; an end one day past the logic's own
            // clock makes it active.
            _profile.PremiumEndTime = _logic.Now.AddDays(1).Ticks;
            Assert.True(premium.GetIsPremiumDailyBonusActive(_logic.Now));
        }

        [Fact]
        public void APropertyIsBoughtOnceAndOnlyWhenAffordable()
        {
            // gsh30 costs 150 event currency, mig29 300.
            _profile.Currencies[CurrencyType.Event] = 299;

            // With 299 event currency, mig29 at 300 is refused and gsh30 at 150 is bought, leaving
            // 149. The repeated gsh30 purchase changes nothing: it stays listed once and 149
            // remains.
            Execute(new PropertyModule_BuyProperty { propertyId = "mig29" });
            Execute(new PropertyModule_BuyProperty { propertyId = "gsh30" });
            Execute(new PropertyModule_BuyProperty { propertyId = "gsh30" });

            Assert.Equal(new List<string> { "gsh30" }, _profile.Properties);
            Assert.Equal(149, ProfileBalance(CurrencyType.Event));
        }

        [Fact]
        public void APrefsKeyHoldsOneValueOfOneKindUntilDeleted()
        {
            var prefs = _logic.GetModule<PlayerPrefsModule>();

            Execute(new PlayerPrefsModule_SetInt { key = "LatestEventId", intValue = 3 });
            Execute(new PlayerPrefsModule_SetFloat { key = "Volume", floatValue = 0.5f });
            Assert.Equal(3, prefs.GetInt("LatestEventId", 0));
            Assert.Equal(0.5f, prefs.GetFloat("Volume", 1f));

            // Storing a string under a key that held an int replaces both the value and its kind,
            // so GetInt falls back to its default of -1.
            Execute(new PlayerPrefsModule_SetString { key = "LatestEventId", stringValue = "four" });
            Assert.Equal(-1, prefs.GetInt("LatestEventId", -1));
            Assert.Equal("four", prefs.GetString("LatestEventId", ""));

            // Deleting one key leaves the others in place; a missing key returns whatever default
            // the caller passes.
            Execute(new PlayerPrefsModule_DeleteKey { key = "LatestEventId" });
            Assert.False(prefs.HasKey("LatestEventId"));
            Assert.Equal("none", prefs.GetString("LatestEventId", "none"));
            Assert.True(prefs.HasKey("Volume"));
        }

        [Fact]
        public void ANameIsTrimmedAndABlankOrUnchangedOneIsRefused()
        {
            var identity = _logic.GetModule<PlayerIdentityModule>();
            var announced = new List<string>();
            // Records every name announced through onNameChanged, to prove that refused changes
            // announce nothing.
            identity.onNameChanged.Subscribe(announced.Add);

            // Surrounding spaces are trimmed, so "  Ace " is stored as Ace. A second "Ace" is
            // unchanged and returns false, and an all-space name is blank and also returns false.
            Assert.Equal(true, Execute(new PlayerIdentityModule_ChangeName { name = "  Ace " }));
            Assert.Equal(false, Execute(new PlayerIdentityModule_ChangeName { name = "Ace" }));
            Assert.Equal(false, Execute(new PlayerIdentityModule_ChangeName { name = "   " }));

            Assert.Equal("Ace", identity.GetName());
            Assert.Equal(new List<string> { "Ace" }, announced);
        }

        [Fact]
        public void TheSocialNetworkNameIsTakenOnlyUntilThePlayerChoosesOne()
        {
            var identity = _logic.GetModule<PlayerIdentityModule>();

            // With no chosen name the social network name is taken; after ChangeName, a later
            // social name is ignored.
            Execute(new PlayerIdentityModule_ChangeNameBySocialNetwork { name = "GoogleUser" });
            Assert.Equal("GoogleUser", identity.GetName());

            Execute(new PlayerIdentityModule_ChangeName { name = "Ace" });
            Execute(new PlayerIdentityModule_ChangeNameBySocialNetwork { name = "GoogleUser" });
            Assert.Equal("Ace", identity.GetName());
        }
    }
}
