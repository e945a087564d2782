namespace DraviBex.SharedLogicClient
{
    /// <summary>
    /// Handles the events that the CommandProcessor raises while it runs shared commands.
    /// </summary>
    public class CommandProcessorEventHandler
    {
    }
}
