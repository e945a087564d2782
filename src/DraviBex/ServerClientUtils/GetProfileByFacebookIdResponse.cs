namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The linked player's serialized UserProfile, when ResultCode is SUCCESS.
    /// </summary>
    public class GetProfileByFacebookIdResponse
    {
        public GetProfileByFacebookIdCode ResultCode;
        public byte[] Profile;
        public string FacebookId;
    }
}
