namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// A plane's stats at one level: health, flight speed, afterburner speed, the top speed shown in km/h
    /// and the damage shown.
    /// </summary>
    public class PlaneInfo
    {
        public string id;
        public int level;
        public float hp;
        public float speed;
        public float forsageSpeed;
        public float metricsSpeedMax;
        public float showingDamage;
    }
}
