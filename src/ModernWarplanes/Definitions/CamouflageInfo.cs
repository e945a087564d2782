namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// A camouflage's bonus at one level, in percent: armor raises the plane's health, speed its speeds.
    /// </summary>
    public class CamouflageInfo
    {
        public string id;
        public int level;
        public float armor;
        public float speed;
    }
}
