/// <summary>
/// The kind of window a MainMenuUiMessageBox shows; each MainMenuUiMessageBoxWindow is of one kind.
/// </summary>
public enum MainMenuUiMessageBoxType
{
    Message
}
