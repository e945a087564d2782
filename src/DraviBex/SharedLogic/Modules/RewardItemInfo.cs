namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// One reward given by its id, as the client turns it into a RewardItem.
    /// </summary>
    public class RewardItemInfo
    {
    }
}
