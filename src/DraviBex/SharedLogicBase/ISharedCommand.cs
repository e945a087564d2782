namespace DraviBex.SharedLogicBase
{
    /// <summary>
    /// The arguments of one shared command; Execute runs the command on the logic's modules and gives its result.
    /// </summary>
    public interface ISharedCommand
    {
        object Execute(ISharedLogic logic);
    }
}
