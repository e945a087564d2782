/*
 * Calls PremiumSubscription.ShowPremiumMessage directly and reads the generic message box: its
 * description formats the duration in days and hours, or in minutes and seconds, and it has a
 * single OK button that closes it.
 */
using System;
using ModernWarplanes;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PremiumMessageTests : GameHost
    {
        private const string Box = "Gui/GenericMessageBoxScreen";

        [Fact]
        public void TheActivationMessageShowsDaysAndHoursOrMinutesAndSecondsAndClosesOnOk()
        {
            var premium = ContainerHolder.Container.Resolve<PremiumSubscription>();

            // One day and 5 hours shows as "1 d 5 h"; 90 seconds below shows as "1 min 30 s".
            premium.ShowPremiumMessage(new TimeSpan(1, 5, 0, 0));
            Run("frames 1");
            Assert.Equal("Premium activated for 1 d 5 h", Find<Text>(Box + "/Description").text);

            premium.ShowPremiumMessage(TimeSpan.FromSeconds(90));
            Run("frames 1");
            Assert.Equal("Premium activated for 1 min 30 s", Find<Text>(Box + "/Description").text);
            Assert.Equal("Premium", Find<Text>(Box + "/Caption").text);
            Assert.NotNull(GameObject.Find(Box + "/ButtonA"));
            // Only button A exists, so this message offers a single choice.
            Assert.Null(GameObject.Find(Box + "/ButtonB"));

            Run("click " + Box + "/ButtonA", "frames 1");
            // Clicking OK removes the whole box object rather than just hiding it.
            Assert.Null(GameObject.Find(Box));
        }
    }
}
