/// <summary>
/// Where PlayerPrefsExtended keeps the player's statistics: in the device's obscured prefs, or in the prefs that
/// the shared logic syncs with the backend.
/// </summary>
public enum StatisticTackType
{
    OBSCURED,
    PREFS
}
