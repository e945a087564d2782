using UnityEngine;

namespace DraviBex.PlayerPrefsUtils
{
    /// <summary>
    /// Moves a saved copy of the PlayerPrefs back into the device's PlayerPrefs.
    /// </summary>
    public static class PlayerPrefsLoader
    {
        /// <summary>
        /// Writes every value of the save over the device's; keys the save does not hold are kept.
        /// </summary>
        public static void DataToLegacyPlayerPrefs(PlayerPrefsData data)
        {
            foreach (var pair in data.Ints)
            {
                PlayerPrefs.SetInt(pair.Key, pair.Value);
            }
            foreach (var pair in data.Floats)
            {
                PlayerPrefs.SetFloat(pair.Key, pair.Value);
            }
            foreach (var pair in data.Strings)
            {
                PlayerPrefs.SetString(pair.Key, pair.Value);
            }
            PlayerPrefs.Save();
        }
    }
}
