namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// One reward that a chest or a day of the daily rewards gives.
    /// </summary>
    public class ChestsRewardDef
    {
    }
}
