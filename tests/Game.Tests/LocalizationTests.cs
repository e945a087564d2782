/*
 * Picks Russian in the settings' language list and checks the current language, the change event,
 * the item marks and a translated term. It then boots the program again over the same data path to
 * show that the choice is kept.
 */
using I2.Loc;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests : GameHost
    {
        private const string Languages = "Canvas/Settings/InterfacePage/Languages";

        private static bool Marked(string language)
        {
            // An item counts as marked when its _selection child is active.
            return Find<UiLanguageItem>(Languages + "/" + language)._selection.gameObject.activeSelf;
        }

        [Fact]
        public void ChoosingALanguageSwitchesTheTermsMarksTheItemAndOutlastsARestart()
        {
            Run("frames 2", "click Canvas/MainPanel/Settings", "frames 1");
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
            Assert.True(Marked("English"));
            Assert.Equal("Error", ScriptLocalization.Get("Error"));
            var changes = 0;
            LocalizationManager.OnLanguageChanged += () => changes++;

            Run("click " + Languages + "/Russian", "frames 1");

            Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
            // One click raises OnLanguageChanged exactly once.
            Assert.Equal(1, changes);
            Assert.True(Marked("Russian"));
            Assert.False(Marked("English"));
            Assert.Equal("Ошибка", ScriptLocalization.Get("Error"));

            Program.Boot(DataPath);
            Run("frames 2", "click Canvas/MainPanel/Settings", "frames 1");

            Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
            Assert.True(Marked("Russian"));
            Assert.False(Marked("English"));
        }
    }
}
