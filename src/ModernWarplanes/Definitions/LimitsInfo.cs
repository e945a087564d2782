namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// One end of the range that the stat sliders show: the first row is the lowest, the second the highest.
    /// </summary>
    public class LimitsInfo
    {
        public float hp;
        public float speed;
        public float cannonDmg;
        public float missileDmg;
        public float planeDamage;
    }
}
