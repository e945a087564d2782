/*
 * Fills a dialogue panel's text labels, icon and optional black sprite from one call; the panel's
 * UI pieces are assigned as serialized fields.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DialogInterface
{
    public Text DialogLabel;
    public Text AuthorLabel;
    public Image Icon;
    public Image BlackSprite;

    public void ShowScreen(string dialog, string author, Sprite icon, bool blackSide = true)
    {
        if (BlackSprite != null)
        {
            BlackSprite.gameObject.SetActive(blackSide);
        }
        DialogLabel.text = dialog.ToString();
        AuthorLabel.text = author.ToString();

        // A null icon leaves the previously shown sprite in place.
        if (icon != null)
        {
            Icon.sprite = icon;
        }
    }
}
