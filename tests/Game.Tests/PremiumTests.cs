using System.Linq;
using DraviBex.PremiumShop;
using DraviBex.SharedLogic.Modules;
using UnityDI;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>The premium shop: real-money purchases through the billing stand-in, packages, special offer and its timer.</summary>
    public class PremiumTests : GameHost
    {
        public PremiumTests()
        {
            Run("frames 5");
        }

        /// <summary>
        /// Ownership is read from the resolved PropertyModule, which is the local side of the
        /// profile.
        /// </summary>
        private static bool Owned(string item) => ContainerHolder.Container.Resolve<PropertyModule>().HaveProperty(item);

        [Fact]
        public void PackagesAreListedWithPricesAndTheBannersOfferCountsDown()
        {
            Run("click Canvas/PlayerBar/_playerGold/Bank", "frames 5");
            var content = GameObject.Find("Canvas").transform.Find("PremiumMenu/Pages/GCPacks/Content");
            // The children must appear in this exact order.
            Assert.Equal(new[] { "starter_pack", "gold_pack_small", "gold_pack_big" }, Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name));
            Assert.Equal("$0.01", Shown("Canvas/PremiumMenu/Pages/GCPacks/Content/gold_pack_small/Price"));

            Run("key Escape", "click Canvas/MainPanel/Packages/Banner", "frames 2");
            Assert.Equal("23:59:59", Shown("Canvas/SpecialOffer/Timer"));
            Run("frames 60");
            // After 60 frames the timer reads two seconds less than it did at first.
            Assert.Equal("23:59:57", Shown("Canvas/SpecialOffer/Timer"));
            // Hours are not wrapped at 24, so 24 h 5 min 3 s shows as "24:05:03".
            Assert.Equal("24:05:03", Utilities.TimeStampToTimeString(new System.TimeSpan(24, 5, 3)));
        }

        [Fact]
        public void AnUnpaidPurchaseGivesNothingAndTellsThePlayer()
        {
            // Nothing was marked paid, so buying must fail without giving any currency or plane.
            Run("click Canvas/MainPanel/Packages/Banner", "frames 2", "click Canvas/SpecialOffer/Buy", "frames 2");
            Assert.Equal("Purchase failed", Shown("Gui/GenericMessageBoxScreen/Caption"));
            Assert.Equal(0, Balance(CurrencyType.Hard));
            Assert.False(Owned("su35"));
        }

        [Fact]
        public void APaidPackageShowsItsRewardBoxAndItsRewardsReachBothProfiles()
        {
            // The billing product ID is the purchase prefix plus the pack name.
            UnityPurchasing.MarkPaid(BillingManager.instance.userPurchasePrefix + "starter_pack");
            Run("click Canvas/MainPanel/Packages/Banner", "frames 2", "click Canvas/SpecialOffer/Buy", "frames 3");

            Assert.Equal("REWARD", Shown("Canvas/MessageBox/Root/Message/Header"));
            Assert.Equal(300, Balance(CurrencyType.Hard));
            Assert.Equal(30000, Balance(CurrencyType.Soft));
            // The hard currency must also reach the backend profile, not only the local balance.
            Assert.Equal(300, BackendProfile().Currencies[CurrencyType.Hard]);
            Assert.True(Owned("su35"));
            // After the starter pack is bought, its banner is hidden.
            Assert.False(GameObject.Find("Canvas").transform.Find("MainPanel/Packages/Banner").gameObject.activeInHierarchy);
        }

        [Fact]
        public void AHeldReceiptRestoresThePlane()
        {
            var product = ContainerHolder.Container.Resolve<Purchaser>().Products.First(p => p.definition.id == "plane_su35");
            // A receipt is attached to the product before the click, so clicking the plane
            // restores it rather than starting a purchase.
            product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"t1\",\"Payload\":\"\"}";
            Run("click Canvas/MainPanel/Slider/Content/su35", "frames 2");
            Assert.True(Owned("su35"));
            Assert.Equal("Su-35 Flanker-E", Shown("Canvas/MainPanel/BuyEffect/ItemName"));
        }
    }
}
