namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// A camouflage's bonus at one level, in percent: armor raises the plane's health, speed its speeds,
    /// damage its damage.
    /// </summary>
    public class CamouflageInfo
    {
        public string id;
        public int level;
        public float armor;
        public float speed;
        public float damage;
    }
}
