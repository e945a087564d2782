/*
 * On start, swaps an Image's sprite for a same-named sprite from Resources under a folder prefix
 * shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class IconReplacer : MonoBehaviour {
    public static string ReplacePathPrefix = string.Empty;

    void Start () {
	    // An empty prefix turns replacement off.
	    if (ReplacePathPrefix != string.Empty)
	    {
		    ReplaceIcon();
	    }
	}

    private void ReplaceIcon()
    {
        var image = GetComponent<Image>();
        if (!image.sprite)
        {
            return;
        }
        
        // Prefix "Icons/Alt" and sprite "gun" give "Icons/Alt/gun"; if nothing loads there, the
        // original sprite stays.
        var path = ReplacePathPrefix + '/' + image.sprite.name;
        var changedIcon = LoadSprite(path);
	    if (changedIcon != null)
	    {
		    image.sprite = changedIcon;
		}
    }

	private Sprite LoadSprite(string path)
	{
		return Resources.Load<Sprite>(path);
	}
}
