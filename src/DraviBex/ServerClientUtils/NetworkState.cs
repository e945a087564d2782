namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The state of the client's connection to the server.
    /// </summary>
    public class NetworkState
    {
    }
}
