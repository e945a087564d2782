namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// One tuning value of the game's definitions (table "Settingss"), e.g. "adsForceUpgrade": the ads a day that may
    /// speed up an upgrade.
    /// </summary>
    public class Settings
    {
        public string id;
        public float value;
    }
}
