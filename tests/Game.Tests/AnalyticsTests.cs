/*
 * Checks that analytics events reach the game's console log with the expected field values, and
 * that a purchase is reported only for a receipt the store really issued. The constructor resets
 * every non-constant static field of AnalyticsHelpers to its default. It then sends Console.Out
 * into a StringWriter and runs three frames. Tests drive the UI, then search the captured text
 * with Assert.Contains, Assert.Matches or Count. Dispose puts the original console back before
 * releasing the host, so the redirect never carries over into the next test class.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DraviBex.PremiumShop;
using UnityDI;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>Analytics events in the analytics stand-in's log (read from the console), and the receipt check of a purchase.</summary>
    public class AnalyticsTests : GameHost, IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _log = new StringWriter();

        public AnalyticsTests()
        {
            // A new process starts with the metrics' static state blank: no battle, screen or load time tracked.
            foreach (var field in typeof(AnalyticsHelpers).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
            {
                // Value-type fields get a fresh default instance from Activator (zero, false or a
                // zeroed struct), and reference fields become null. Constant fields are filtered
                // out by IsLiteral because they cannot be set.
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            // The redirect comes before the first frames, so events raised during start-up are
            // captured too.
            Console.SetOut(_log);
            Run("frames 3");
        }

        void IDisposable.Dispose()
        {
            // The console is restored first, so anything written while the host shuts down goes to
            // the real output.
            Console.SetOut(_console);
            Dispose();
        }

        /// <summary>
        /// Escaping makes the braces, dots and colons in event text match literally. For example,
        /// two BuyGold calls give a count of 2 for "design: InAppPurchase {item=gold_pack_small".
        /// </summary>
        private int Count(string text) => Regex.Matches(_log.ToString(), Regex.Escape(text)).Count;

        private void BuyGold()
        {
            // The product id is the billing manager's user purchase prefix plus the pack name, and
            // it is marked paid before the clicks that buy it. Each call therefore produces
            // exactly one purchase.
            UnityPurchasing.MarkPaid(BillingManager.instance.userPurchasePrefix + "gold_pack_small");
            Run("click Canvas/PlayerBar/_playerGold/Bank", "frames 2", "click Canvas/PremiumMenu/Pages/GCPacks/Content/gold_pack_small", "frames 3", "key Escape", "frames 1");
        }

        [Fact]
        public void SessionScreenBattleAndPurchaseEventsReachTheLogWithTheirValues()
        {
            Run("click Canvas/MainPanel/Settings", "frames 1", "key Escape", "frames 1");
            BuyGold();
            Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Survival", "frames 30", "pause");

            var log = _log.ToString();
            Assert.Contains("design: ClickButton {Name=Settings}", log);
            // The settings screen is closed one frame after it opens, so its duration must be a
            // fraction below one second.
            Assert.Matches(@"design: ScreenVisited \{screen=Settings, duration=0\.\d+, session=0\}", log);
            Assert.Contains("design: InAppPurchase {item=gold_pack_small, group=Currency, screen=PremiumMenu, session=0}", log);
            Assert.Contains("business: Currency:gold_pack_small 1 USD (cart PremiumMenu)", log);
            Assert.Contains("design: BattleStart {rank=f16, game_mode=SURVIVAL, session=0", log);
            Assert.Matches(@"design: SessionStatus \{duration=[\d.]+, screen=Battle, soft=0, hard=300, session_battles=1, total_battles=1, session=0\}", log);
            // The closing "pause" in the battle run is what ends the match as Minimized.
            Assert.Matches(@"design: MatchAbandoned \{duration=[\d.]+, abandon_type=Minimized, kills=0, deaths=0, game_mode=SURVIVAL", log);
        }

        [Fact]
        public void OnlyAReceiptTheStoreIssuedReportsAPurchaseAndOnlyTheFirstOneIsTheFirst()
        {
            var purchaser = ContainerHolder.Container.Resolve<Purchaser>();
            var product = purchaser.Products.First(p => p.definition.id == "gold_pack_big");
            // This receipt has a transaction id the store never issued. ProcessPurchase must
            // reject it, so no InAppPurchase event of any kind is logged.
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"made-up\",\"Payload\":\"{}\"}";
            purchaser.ProcessPurchase(new PurchaseEventArgs(product));
            Assert.Equal(0, Count("InAppPurchase"));

            BuyGold();
            BuyGold();
            Assert.Equal(2, Count("design: InAppPurchase {item=gold_pack_small"));
            // Both purchases log InAppPurchase, but only the first of them also logs
            // FirstInAppPurchase.
            Assert.Equal(1, Count("design: FirstInAppPurchase {item=gold_pack_small, cost=0, group=Currency, screen=PremiumMenu, session=0, soft=0, hard="));
        }
    }
}
