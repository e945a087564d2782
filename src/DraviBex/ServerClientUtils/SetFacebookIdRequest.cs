namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// Links the player to the id of his social account (Google Play), so that his progress can be found by it;
    /// Forced takes the id over from a player that holds it.
    /// </summary>
    public class SetFacebookIdRequest
    {
        public string FacebookId;
        public bool Forced;
    }
}
