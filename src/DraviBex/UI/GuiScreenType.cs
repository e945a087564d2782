namespace DraviBex.UI
{
    /// <summary>
    /// The slot a screen takes in the Gui: one screen of each type is shown at a time.
    /// </summary>
    public enum GuiScreenType
    {
        POPUP,
        LOADING_BIG
    }
}
