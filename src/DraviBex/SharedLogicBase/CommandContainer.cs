namespace DraviBex.SharedLogicBase
{
    /// <summary>
    /// One command as it travels: its id and its serialized arguments.
    /// </summary>
    public class CommandContainer
    {
        public int CommandId;
        public byte[] CommandData;
    }
}
