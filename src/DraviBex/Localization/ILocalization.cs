namespace DraviBex.Localization
{
    /// <summary>
    /// The translations that shared code asks for by key.
    /// </summary>
    public interface ILocalization
    {
        string Get(string key);
    }
}
