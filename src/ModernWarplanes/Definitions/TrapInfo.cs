namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// A heat trap's stats at one level: uses a battle, bullets drawn off per use, seconds between uses, and the share
    /// of damage it takes off while active.
    /// </summary>
    public class TrapInfo
    {
        public string id;
        public int level;
        public int ammo;
        public int charges;
        public float cooldown;
        public float damageResist;
    }
}
