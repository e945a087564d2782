using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// PlayerPrefs kept in the profile: a key holds one value of one kind, so setting it drops the value it held
    /// as another kind, and reading it as another kind gives the default.
    /// </summary>
    public class PlayerPrefsModule : SharedLogicModule
    {
        public int GetInt(string key, int defaultValue)
        {
            int value;
            return Profile.PlayerPrefsInts.TryGetValue(key, out value) ? value : defaultValue;
        }

        public float GetFloat(string key, float defaultValue)
        {
            float value;
            return Profile.PlayerPrefsFloats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public string GetString(string key, string defaultValue)
        {
            string value;
            return Profile.PlayerPrefsStrings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool HasKey(string key)
        {
            return Profile.PlayerPrefsInts.ContainsKey(key)
                || Profile.PlayerPrefsFloats.ContainsKey(key)
                || Profile.PlayerPrefsStrings.ContainsKey(key);
        }

        public void SetInt(string key, int value)
        {
            DeleteKey(key);
            Profile.PlayerPrefsInts[key] = value;
        }

        public void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Profile.PlayerPrefsFloats[key] = value;
        }

        public void SetString(string key, string value)
        {
            DeleteKey(key);
            Profile.PlayerPrefsStrings[key] = value;
        }

        public void DeleteKey(string key)
        {
            Profile.PlayerPrefsInts.Remove(key);
            Profile.PlayerPrefsFloats.Remove(key);
            Profile.PlayerPrefsStrings.Remove(key);
        }
    }
}
