using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogic.Reward;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Push notifications handed to the device (the local notifications stand-in's log) while the player is away.</summary>
    public class PushTests : GameHost, IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _log = new StringWriter();

        public PushTests()
        {
            Run("frames 5");
            Console.SetOut(_log);
        }

        void IDisposable.Dispose()
        {
            Console.SetOut(_console);
            Dispose();
        }

        /// <summary>The notifications scheduled on the device: title, text, and when each shows.</summary>
        private (string Title, string Text, DateTime Time)[] Scheduled() => Regex.Matches(_log.ToString(), @"\[Notifications\] scheduled #\d+ at ([\d\- :]+): (.*?) - (.*)")
            .Select(m => (m.Groups[2].Value, m.Groups[3].Value.TrimEnd(), DateTime.ParseExact(m.Groups[1].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture))).ToArray();

        /// <summary>A time before 10:00 shows at 10:00 that day.</summary>
        private static DateTime Shown(DateTime time) => time.Hour < 10 ? time.Date.AddHours(10) : time;

        [Fact]
        public void LeavingSchedulesTheRemindersWithTheirTimesAndReturningTakesThemBack()
        {
            GiveCurrency(CurrencyType.Soft, 6000);
            Run("click Canvas/MainPanel/DailyRewards", "click Canvas/DailyRewards/Claim", "key Escape",
                "click Canvas/MainPanel/Slider/Content/f16", "click Canvas/MainPanel/Have/Upgrade", "frames 1", "pause");
            var now = DateTime.Now;

            var scheduled = Scheduled();
            Assert.Equal(4, scheduled.Length);
            var daily = scheduled.Single(n => n.Title == "Daily reward");
            Assert.InRange(daily.Time, Shown(now.AddDays(1)).AddSeconds(-5), Shown(now.AddDays(1)).AddSeconds(5));
            var upgrade = scheduled.Single(n => n.Title == "Upgrade done");
            Assert.Equal("The upgrade of f16 is done.", upgrade.Text);
            Assert.InRange(upgrade.Time, Shown(now.AddSeconds(30)).AddSeconds(-5), Shown(now.AddSeconds(30)).AddSeconds(5));
            Assert.Matches(@"^\d{4} pilots are in the sky right now\. Join them!$", scheduled[0].Text);

            Run("resume");
            Assert.Equal(4, Regex.Matches(_log.ToString(), @"\[Notifications\] cancelled #").Count);
        }

        [Fact]
        public void AReminderDueBeforeTenShowsAtTenAndOneAlreadyDueIsDropped()
        {
            var rewards = ContainerHolder.Container.Resolve<WarplanesCompositeDailyRewardsModule>().Modules;
            var due = DateTime.Today.AddDays(1).AddHours(7.5);
            rewards["DailyRewards"] = new DailyRewardsState { LastClaimedDay = 1, LastClaimedTime = due.ToUniversalTime().AddDays(-1).Ticks };
            Run("pause");
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(10), Scheduled().Single(n => n.Title == "Daily reward").Time);

            Run("resume");
            rewards["DailyRewards"].LastClaimedTime = DateTime.UtcNow.AddDays(-2).Ticks;
            _log.GetStringBuilder().Clear();
            Run("pause");
            Assert.DoesNotContain(Scheduled(), n => n.Title == "Daily reward");
        }

        [Fact]
        public void LeavingForAnAdSchedulesNothing()
        {
            Find<Button>("Canvas/PlayerBar/GetGold").onClick.Invoke();
            Engine.Pause(true);
            Assert.Empty(Scheduled());

            Engine.Pause(false);
            Run("frames 3", "pause");
            Assert.Equal(2, Scheduled().Length);
        }
    }
}
