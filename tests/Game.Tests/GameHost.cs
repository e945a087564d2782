using System;
using System.IO;
using System.Reflection;
using Backend;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;
using DraviBex.SharedLogicClient;
using DraviBex.UniversalSerializer;
using UnityDI;
using ModernWarplanes;
using Tools.GameSettings;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Boots the game as the start does, in a fresh data folder, and runs host commands.</summary>
    public abstract class GameHost : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected GameHost()
        {
            Restart();
        }

        /// <summary>Starts the game on the data folder as a new process does: without what the last one kept in static fields.</summary>
        protected void Restart()
        {
            ForgetStatics();
            Program.Boot(DataPath);
        }

        private static void ForgetStatics()
        {
            var storage = typeof(TaskInitDependencyInjection).GetField("_storage", BindingFlags.NonPublic | BindingFlags.Static);
            ((IDisposable)storage.GetValue(null))?.Dispose();
            var statics = new[]
            {
                Tuple.Create(typeof(TaskInitDependencyInjection), "_storage"),
                Tuple.Create(typeof(TaskInitDependencyInjection), "_requestQueue"),
                Tuple.Create(typeof(TaskInitDependencyInjection), "_commandProcessorEventHandler"),
                Tuple.Create(typeof(SharedLogicCommand), "_commandProcessor"),
                Tuple.Create(typeof(PlayerPrefsProxy), "_playerPrefsModule"),
                Tuple.Create(typeof(IngameEventController), "_wasEventWindowShownOnStartUp"),
                Tuple.Create(typeof(GameSettings), "_Settings"),
                Tuple.Create(typeof(HQRaid.HQRaidData), "_instance"),
            };
            foreach (var field in statics)
            {
                field.Item1.GetField(field.Item2, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            com.lanlerex.dailyrewards.DailyRewards.DailyRewardsInstances.Clear();
            AnalyticsHelpers.Kills = AnalyticsHelpers.Deaths = 0;
        }

        protected string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (var command in commands)
            {
                Program.Execute(command, output);
            }
            return output.ToString();
        }

        /// <summary>
        /// Clicks the play panel's Training, which loads one of the two missions at random: the engine's random source,
        /// seeded as the click comes, picks the training (01_Training), or the army battle (03_ArmyBattle) when asked.
        /// </summary>
        protected void ClickTraining(bool armyBattle = false)
        {
            UnityEngine.Random.InitState(armyBattle ? 0 : 1);
            Run("click Canvas/PlayGame/Training");
        }

        /// <summary>From the menu into the training level (Play, Training), 30 frames on.</summary>
        protected void EnterBattle()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play");
            ClickTraining();
            Run("frames 30");
        }

        /// <summary>Moves the shared clock, as the time passing on the device does.</summary>
        protected static void PassTime(TimeSpan time)
        {
            var clock = ContainerHolder.Container.Resolve<SharedTime>();
            var startUp = typeof(SharedTime).GetField("_startUp", BindingFlags.Instance | BindingFlags.NonPublic);
            startUp.SetValue(clock, ((DateTime)startUp.GetValue(clock)).Add(time));
        }

        /// <summary>Runs frames until done (at most 600), leaving the servers a moment between them unless Photon is offline.</summary>
        protected void Until(Func<bool> done, Action each = null)
        {
            for (var i = 0; i < 600 && !done(); i++)
            {
                each?.Invoke();
                Run("frames 1");
                if (!PhotonNetwork.offlineMode)
                {
                    System.Threading.Thread.Sleep(5);
                }
            }
            Assert.True(done());
        }

        /// <summary>The backend's copy of the player's profile, or null while it knows no such player.</summary>
        protected static UserProfile BackendProfile()
        {
            var profile = BackendServer.GetProfile(ContainerHolder.Container.Resolve<RequestQueue>().PlayerId);
            return profile == null ? null : Serializer.Deserialize<UserProfile>(profile);
        }

        /// <summary>Gives currency to the player's profile and to the backend's copy (no shared command gives any yet).</summary>
        protected static void GiveCurrency(CurrencyType type, int amount)
        {
            ContainerHolder.Container.Resolve<MoneyModule>().Give(type, amount);
            var run = BackendServer.RunCommand;
            BackendServer.RunCommand = (state, command) =>
            {
                BackendServer.RunCommand = run;
                var profile = state == null ? new UserProfile() : Serializer.Deserialize<UserProfile>(state);
                profile.Currencies.TryGetValue(type, out var balance);
                profile.Currencies[type] = balance + amount;
                return run(Serializer.Serialize(profile), command);
            };
        }

        protected static int Balance(CurrencyType type)
        {
            return ContainerHolder.Container.Resolve<MoneyModule>().GetBalance(type);
        }

        protected static string Shown(string path)
        {
            return Find<UnityEngine.UI.Text>(path).text;
        }

        protected static T Find<T>(string path) where T : Component
        {
            return Program.Find(path, TextWriter.Null).GetComponent<T>();
        }

        public void Dispose()
        {
            ForgetStatics();
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}
