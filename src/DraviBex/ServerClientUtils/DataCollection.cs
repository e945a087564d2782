namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The data that came back with a response, serialized as the request's answer type.
    /// </summary>
    public class DataCollection
    {
        public byte[] Data;
    }
}
