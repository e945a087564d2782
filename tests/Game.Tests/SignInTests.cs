/*
 * Drives the settings panel's Google Play toggle and the cloud save written when a paid package is
 * claimed. A second device is simulated by moving the data folder aside and restarting with only
 * chosen subfolders copied back. On start the game compares local and cloud experience in a
 * generic message box. The tests pick a side, follow the restart prompt, and check balances, the
 * backend profile and the player id.
 */
using System.IO;
using DraviBex.PlayerPrefsUtils;
using DraviBex.ServerClientUtils;
using DraviBex.UniversalSerializer;
using ModernWarplanes;
using UnityDI;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>Google Play sign-in from the settings panel, and the profile's cloud save carried to another device.</summary>
    public class SignInTests : GameHost
    {
        private const string Box = "Gui/GenericMessageBoxScreen/";

        public SignInTests()
        {
            // Every test begins five frames in, with the menu up.
            Run("frames 5");
        }

        /// <summary>
        /// Deserializes the autosave under SavedGames as PlayerPrefsData and reads its experience,
        /// so a test can check what the cloud holds directly from the file.
        /// </summary>
        private int CloudExp => SavedDataUtils.GetExpFromSave(Serializer.Deserialize<PlayerPrefsData>(File.ReadAllBytes(Path.Combine(DataPath, "SavedGames", "ModernWarplanesAutosave"))));

        /// <summary>A paid package: its claim saves the profile to the cloud.</summary>
        private void BuyStarterPack()
        {
            // Marks the product as paid under the user's purchase prefix before the clicks, so the
            // offer's Buy completes as a purchase.
            UnityPurchasing.MarkPaid(BillingManager.instance.userPurchasePrefix + "starter_pack");
            Run("click Canvas/MainPanel/Packages/Banner", "frames 2", "click Canvas/SpecialOffer/Buy", "frames 3");
        }

        /// <summary>Starts the game on an empty data folder that holds only what is kept, as another device signed in to the same account.</summary>
        private void StartOnAnotherDevice(params string[] kept)
        {
            // The whole folder is moved away, so the restart sees an empty data path except for
            // the kept folders, which are copied back with their relative layout.
            var old = DataPath + "-old";
            Directory.Move(DataPath, old);
            foreach (var folder in kept)
            {
                foreach (var file in Directory.GetFiles(Path.Combine(old, folder), "*", SearchOption.AllDirectories))
                {
                    var copy = Path.Combine(DataPath, Path.GetRelativePath(old, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy);
                }
            }
            Restart();
            // The old folder is deleted only after the restart, once the copies are in place.
            Directory.Delete(old, true);
            Run("frames 5");
        }

        [Fact]
        public void TheSettingsPanelShowsTheStateAndASignOutHoldsOnLaterStarts()
        {
            Run("click Canvas/MainPanel/Settings", "frames 1");
            Assert.Equal("GOOGLE PLAY IS CONNECTED", Shown("Canvas/Settings/GooglePlay/Label"));

            Run("click Canvas/Settings/GooglePlay", "frames 1");
            Assert.Equal("GOOGLE PLAY IS DISCONNECTED", Shown("Canvas/Settings/GooglePlay/Label"));
            // The sign-out holds across a restart: the label still reads disconnected.
            Restart();
            Run("frames 5", "click Canvas/MainPanel/Settings", "frames 1");
            Assert.Equal("GOOGLE PLAY IS DISCONNECTED", Shown("Canvas/Settings/GooglePlay/Label"));

            Run("click Canvas/Settings/GooglePlay", "frames 1");
            Assert.Equal("GOOGLE PLAY IS CONNECTED", Shown("Canvas/Settings/GooglePlay/Label"));
            Assert.True(Social.localUser.authenticated);
        }

        [Fact]
        public void TheCloudSaveIsLoadedBackOnAnotherDeviceWhenThePlayerChoosesIt()
        {
            GiveCurrency(CurrencyType.EXP, 1500);
            BuyStarterPack();
            StartOnAnotherDevice("SavedGames");

            Assert.Equal("You have 0 exp on this device and 1500 exp in the cloud. Which progress do you want to keep?", Shown(Box + "Description"));
            // ButtonB keeps the cloud progress, and the restart prompt's ButtonA asks the engine
            // to quit. The next start holds 1500 exp and 300 hard currency.
            Run("click " + Box + "ButtonB", "frames 1");
            Assert.Equal("Restart needed", Shown(Box + "Caption"));
            Run("click " + Box + "ButtonA", "frames 1");
            Assert.True(Engine.QuitRequested);

            Restart();
            Run("frames 5");
            Assert.Equal((1500, 300), (Balance(CurrencyType.EXP), Balance(CurrencyType.Hard)));
            Assert.Equal(1500, BackendProfile().Currencies[CurrencyType.EXP]);
        }

        [Fact]
        public void ChoosingTheDeviceWritesItsProgressOverTheCloudAndNothingIsSavedSignedOut()
        {
            GiveCurrency(CurrencyType.EXP, 1500);
            BuyStarterPack();
            StartOnAnotherDevice("SavedGames");
            // ButtonA keeps the device's 0 exp and writes it over the cloud save at once.
            Run("click " + Box + "ButtonA", "frames 1");
            Assert.Equal(0, Balance(CurrencyType.EXP));
            Assert.Equal(0, CloudExp);

            GiveCurrency(CurrencyType.EXP, 100);
            // Signs out through the settings toggle; the next claim must leave the cloud at 0
            // instead of saving the new 100.
            Run("click Canvas/MainPanel/Settings", "click Canvas/Settings/GooglePlay", "key Escape", "frames 1");
            BuyStarterPack();
            Assert.Equal(0, CloudExp);
        }

        [Fact]
        public void AnAccountLinkedToAnotherPlayerOffersThatPlayersProgress()
        {
            GiveCurrency(CurrencyType.EXP, 700);
            BuyStarterPack();
            var first = ContainerHolder.Container.Resolve<RequestQueue>().PlayerId;
            // Only the backend folder is kept, so the offer shows the progress of the player the
            // account is linked to. After the choice, the queue carries the first player's id
            // again.
            StartOnAnotherDevice("backend");

            Assert.Equal("You have 0 exp on this device and 700 exp in the cloud. Which progress do you want to keep?", Shown(Box + "Description"));
            Run("click " + Box + "ButtonB", "frames 1", "click " + Box + "ButtonA", "frames 1");
            Assert.True(Engine.QuitRequested);
            Assert.Equal(first, ContainerHolder.Container.Resolve<RequestQueue>().PlayerId);
        }
    }
}
