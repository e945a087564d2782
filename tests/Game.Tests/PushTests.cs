using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PushNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Push notifications handed to the device (the local notifications stand-in's log) while the player is away.</summary>
    public class PushTests : GameHost, IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        /// <summary>
        /// Output is redirected only after start-up, so the log holds nothing but what each test
        /// causes.
        /// </summary>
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
            var now = DateTime.Now;
            Run("pause");

            var scheduled = Scheduled();
            Assert.Equal(2, scheduled.Length);
            Assert.All(scheduled, n => Assert.Equal("Back to the sky", n.Title));
            Assert.Matches(@"^\d{4} pilots are in the sky right now\. Join them!$", scheduled[0].Text);
            // The reminders are due one day and three days after leaving, each moved to 10:00 if
            // earlier, within 5 seconds either way.
            Assert.InRange(scheduled[0].Time, Shown(now.AddDays(1)).AddSeconds(-5), Shown(now.AddDays(1)).AddSeconds(5));
            Assert.InRange(scheduled[1].Time, Shown(now.AddDays(3)).AddSeconds(-5), Shown(now.AddDays(3)).AddSeconds(5));

            Run("resume");
            // Returning cancels both of the reminders that were scheduled.
            Assert.Equal(2, Regex.Matches(_log.ToString(), @"\[Notifications\] cancelled #").Count);
        }

        [Fact]
        public void AReminderDueBeforeTenShowsAtTen()
        {
            // Due tomorrow at 07:30; the delay is given in whole seconds from now.
            var due = DateTime.Today.AddDays(1).AddHours(7.5);
            PushNotificationsDispatcher.instance.CreateNotification("push_n_days", "", (long)(due - DateTime.Now).TotalSeconds);
            Run("pause");
            // The 07:30 due time is moved to 10:00 on the same day.
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(10), Scheduled().Single(n => n.Text.StartsWith("Your squadron")).Time);
        }

        [Fact]
        public void LeavingForAnAdSchedulesNothing()
        {
            // Starting the ad from the GetGold button makes the next pause one that schedules
            // nothing.
            Find<Button>("Canvas/PlayerBar/GetGold").onClick.Invoke();
            Engine.Pause(true);
            Assert.Empty(Scheduled());

            Engine.Pause(false);
            // After the ad, a normal pause schedules both reminders again.
            Run("frames 3", "pause");
            Assert.Equal(2, Scheduled().Length);
        }
    }
}
