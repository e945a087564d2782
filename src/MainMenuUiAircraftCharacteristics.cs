/// <summary>
/// The aircraft's characteristics as the menu compares them: the plane's, each weapon's and the camouflage's share.
/// </summary>
public static class MainMenuUiAircraftCharacteristics
{
    public class PlaneData
    {
        public float armor;
        public float speed;
        public float damage;
    }

    public class WeaponData
    {
        public float damage;
    }

    /// <summary>
    /// The camouflage's bonuses in percent.
    /// </summary>
    public class MaterialData
    {
        public float armorMultiplier;
        public float damageMultiplier;
        public float speedMultiplier;
    }
}
