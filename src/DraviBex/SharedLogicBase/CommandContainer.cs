namespace DraviBex.SharedLogicBase
{
    /// <summary>
    /// One command as it travels: its id, its serialized arguments and the time it was given at (UTC ticks), so that
    /// the backend runs it at the same time as the client did.
    /// </summary>
    public class CommandContainer
    {
        public int CommandId;
        public byte[] CommandData;
        public long Time;
    }
}
