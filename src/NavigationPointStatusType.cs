/// <summary>
/// Where the global player is relative to a navigation point: outside its reach distance, or within it.
/// </summary>
public enum NavigationPointStatusType
{
    OUTSIDE,
    REACHED
}
