namespace ModernWarplanes
{
    /// <summary>
    /// Converts the rewards described in the game's definitions into the reward items that the game shows and grants.
    /// </summary>
    public class RewardConverter
    {
    }
}
