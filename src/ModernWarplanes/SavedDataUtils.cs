using System;
using DraviBex.PlayerPrefsUtils;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;
using DraviBex.SharedLogicClient;
using DraviBex.UniversalSerializer;
using UnityDI;
using UnityEngine;

namespace ModernWarplanes
{
    /// <summary>
    /// Reads the player's progress out of saves (a cloud copy of the PlayerPrefs, a profile) and moves a chosen
    /// save into the player's profile, here and on the backend. Progress is compared by experience.
    /// </summary>
    public class SavedDataUtils
    {
        private const string CURRENCY_SAVE_PREFIX = "Currency.";
        private const string REPLACE_PROFILE_REQUEST = "ReplaceProfile";

        public static int GetExpFromSave(PlayerPrefsData save)
        {
            int exp;
            save.Ints.TryGetValue(GooglePlayLogin.ExpKey, out exp);
            return exp;
        }

        public static int GetExpFromUserProfile(UserProfile profile)
        {
            int exp;
            profile.Currencies.TryGetValue(CurrencyType.EXP, out exp);
            return exp;
        }

        public static int GetDevicePlayerExp()
        {
            return ContainerHolder.Container.Resolve<MoneyModule>().GetBalance(CurrencyType.EXP);
        }

        /// <summary>
        /// The profile with the currencies that the device's PlayerPrefs hold (as a loaded cloud save left them);
        /// the rest of the profile is kept.
        /// </summary>
        public static UserProfile ConstructUserProfileFromLegacyLocalSave(UserProfile profile)
        {
            foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
            {
                var key = CURRENCY_SAVE_PREFIX + type;
                if (PlayerPrefs.HasKey(key))
                {
                    profile.Currencies[type] = PlayerPrefs.GetInt(key);
                }
            }
            return profile;
        }

        /// <summary>
        /// The save of the player's profile: its currencies under the PlayerPrefs keys that the legacy save used.
        /// </summary>
        public PlayerPrefsData GetSaveFromProfile()
        {
            var profile = Serializer.Deserialize<UserProfile>(ContainerHolder.Container.Resolve<ISharedLogic>().SerializedState);
            var save = new PlayerPrefsData();
            foreach (var currency in profile.Currencies)
            {
                save.Ints[CURRENCY_SAVE_PREFIX + currency.Key] = currency.Value;
            }
            return save;
        }

        /// <summary>
        /// Asks the backend to keep this profile for the player instead of its own, and keeps it on the device for the
        /// next start; onReplaced runs once the backend has.
        /// </summary>
        public static void ReplaceUserProfileOnBackend(UserProfile profile, Action onReplaced)
        {
            var requestQueue = ContainerHolder.Container.Resolve<RequestQueue>();
            requestQueue.SendRequest(REPLACE_PROFILE_REQUEST, new Request { Profile = Serializer.Serialize(profile) }, (response, data) =>
            {
                if (response.Error != null)
                {
                    Debug.LogError("SavedDataUtils: the backend kept its profile: " + response.Error);
                    return;
                }
                ContainerHolder.Container.Resolve<CommandProcessor>().SaveProfileForNextStart(profile);
                onReplaced();
            });
        }
    }
}
