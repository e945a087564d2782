namespace SharedLogicBase.Sources
{
    /// <summary>
    /// The game's definitions as the shared-logic framework knows them.
    /// </summary>
    public interface IGameDefinitions
    {
    }
}
