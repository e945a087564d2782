/*
 * Drives the event store with scripted commands and checks both the screen and the backend
 * profile. An item's stat bars are coloured against the equipped plane. A purchase moves the item
 * into the profile and takes its price in event currency, while a purchase the balance cannot
 * cover changes nothing. The second test moves the controller's private end timestamp into the
 * past, and the event's button must then stay hidden.
 */
using System.Reflection;
using ModernWarplanes;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The in-game event: its button on the main panel, its store, an item's details, buying with event currency.</summary>
    public class EventShopTests : GameHost
    {
        private const string Store = "EventStore(Clone)/";
        private const string Details = "Gui/IngameEventItemDetails/";

        [Fact]
        public void TheStoreComparesAnItemWithTheEquippedOneAndSellsItForEnoughEventCurrencyOnly()
        {
            Run("frames 3");
            Assert.Equal("Air show", Shown("Canvas/MainPanel/Event/Title"));
            // The test gives 400 in event currency and the MiG costs 300, so 100 must be left
            // after the purchase.
            GiveCurrency(CurrencyType.Event, 400);
            Run("click Canvas/MainPanel/Event", "click " + Store + "Content/mig29");
            Assert.Equal("MiG-29 Fulcrum 300", Shown(Store + "Content/mig29/Label"));
            Assert.Equal("420", Shown(Details + "Armor/Value"));
            // The MiG has more armor and less speed than the equipped F-16.
            Assert.Equal(Color.green, Find<Image>(Details + "Armor/Fill").color);
            Assert.Equal(Color.red, Find<Image>(Details + "Speed/Fill").color);

            Run("click " + Details + "Buy", "frames 1");
            Assert.Contains("mig29", BackendProfile().Properties);
            Assert.Equal(100, Balance(CurrencyType.Event));
            Assert.Equal("MiG-29 Fulcrum Purchased", Shown(Store + "Content/mig29/Label"));

            // With only 100 left, the gsh30 purchase is refused, and neither the profile's items
            // nor its event currency change.
            Run("click " + Store + "Content/gsh30", "click " + Details + "Buy", "frames 1");
            Assert.DoesNotContain("gsh30", BackendProfile().Properties);
            Assert.Equal(100, BackendProfile().Currencies[CurrencyType.Event]);
        }

        [Fact]
        public void AfterItsEndTheEventsButtonStaysHidden()
        {
            var ingameEvent = ContainerHolder.Container.Resolve<IngameEventController>();
            typeof(IngameEventController).GetField("_eventEndTimestamp", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(ingameEvent, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1);
            Run("frames 40");
            Assert.False(ingameEvent.IsEventActive());
            // transform.Find is used because GameObject.Find does not return inactive objects, so
            // it could not look up the hidden button.
            Assert.False(GameObject.Find("Canvas").transform.Find("MainPanel/Event").gameObject.activeSelf);
        }
    }
}
