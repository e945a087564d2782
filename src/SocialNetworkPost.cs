/// <summary>
/// A wall post: a message, a link and an optional image.
/// </summary>
public class SocialNetworkPost
{
	public string message;
	public string url;
	public byte[] image;
	public string imageName = "photo.png";
	public string imageFormat = "image/png";
}
