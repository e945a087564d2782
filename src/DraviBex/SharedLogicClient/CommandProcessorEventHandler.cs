namespace DraviBex.SharedLogicClient
{
    /// <summary>
    /// Handler of the CommandProcessor's events; the processor raises none, so the container only holds the one instance.
    /// </summary>
    public class CommandProcessorEventHandler
    {
    }
}
