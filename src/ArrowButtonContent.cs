/// <summary>
/// One entry of an ArrowButton: the name the code knows it by and the text the button shows.
/// </summary>
public class ArrowButtonContent
{
    public string Name;
    public string DisplayName;
}
