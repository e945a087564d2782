namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// What the HQ raid gives when its reward is taken.
    /// </summary>
    public class RaidReward
    {
    }
}
