namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The backend's answer to a request: Error is null when it was carried out.
    /// </summary>
    public class Response
    {
        public string Error;
    }
}
