/*
 * Checks the static game settings across restarts that are simulated by clearing their cached
 * instance. A changed value raises its applied event once and survives Save and a reload with its
 * own type. A settings file that cannot be read falls back to the defaults.
 */
using System.IO;
using System.Reflection;
using Tools.GameSettings;
using Xunit;

namespace Game.Tests
{
    public class GameSettingsTests : GameHost
    {
        // A restart: the settings are read again from settings.data on next use.
        private static void ReloadSettings()
        {
            // Clears the static field by reflection. The tests also call this at their end, so the
            // next test starts from the file again.
            typeof(GameSettings).GetField("_Settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void AnAppliedValueIsSavedAndReadBackWithItsOwnType()
        {
            ReloadSettings();
            Assert.True(GameSettings.Settings.MusicEnabled.AppliedValue);
            var applied = 0;
            GameSettings.Settings.GraphicsLevel.OnSettingApplied += () => applied++;

            // SetValue returns true for a change. Setting the same value again returns false and
            // raises no OnSettingApplied, so applied ends at 1.
            Assert.True(GameSettings.Settings.GraphicsLevel.SetValue(1));
            Assert.False(GameSettings.Settings.GraphicsLevel.SetValue(1));
            GameSettings.Settings.MusicEnabled.SetValue(false);
            GameSettings.Save();
            ReloadSettings();

            Assert.Equal(1, applied);
            Assert.Equal(1, GameSettings.Settings.GraphicsLevel.AppliedValue);
            Assert.False(GameSettings.Settings.MusicEnabled.AppliedValue);
            ReloadSettings();
        }

        [Fact]
        public void AnUnreadableSettingsFileGivesTheDefaults()
        {
            // Overwrites the settings file with two bytes that the loader cannot read as settings.
            File.WriteAllBytes(GameSettings.SettingsFilePath, new byte[] { 0xc1, 0x00 });
            ReloadSettings();

            Assert.True(GameSettings.Settings.SoundEnabled.AppliedValue);
            Assert.Equal(2, GameSettings.Settings.GraphicsLevel.AppliedValue);
            ReloadSettings();
        }
    }
}
