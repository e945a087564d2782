namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// Success when the id is now the player's; otherwise NewPlayerId is the player that holds it.
    /// </summary>
    public class SetFacebookIdResponse
    {
        public bool Success;
        public string NewPlayerId;
    }
}
