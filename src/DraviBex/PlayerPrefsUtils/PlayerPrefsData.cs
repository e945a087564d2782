using System.Collections.Generic;

namespace DraviBex.PlayerPrefsUtils
{
    /// <summary>
    /// A copy of the game's PlayerPrefs, as a cloud save holds it: each key's value by its kind.
    /// </summary>
    public class PlayerPrefsData
    {
        public Dictionary<string, int> Ints = new Dictionary<string, int>();
        public Dictionary<string, float> Floats = new Dictionary<string, float>();
        public Dictionary<string, string> Strings = new Dictionary<string, string>();
    }
}
