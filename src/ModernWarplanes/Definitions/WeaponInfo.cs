namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// A gun's or missile's damage at one level, as the item details show it.
    /// </summary>
    public class WeaponInfo
    {
        public string id;
        public int level;
        public float showingDmg;
    }
}
