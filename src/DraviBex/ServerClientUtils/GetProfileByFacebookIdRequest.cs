namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// Asks for the profile of the player linked to a social account id.
    /// </summary>
    public class GetProfileByFacebookIdRequest
    {
        public string FacebookId;
    }
}
