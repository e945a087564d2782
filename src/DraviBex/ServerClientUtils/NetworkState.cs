namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The client's connection state; nothing reads one, so the container only holds the one instance.
    /// </summary>
    public class NetworkState
    {
    }
}
