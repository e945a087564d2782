/*
 * Shows a tab as active or inactive by swapping its two colours between the background image and
 * the label, and recolours both each time Active is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomTab : MonoBehaviour
{
    public Image _background;
    public Text _text;

    public Color TextColor = Color.black;
    public Color BackgroundColor = Color.white;

    private bool _active;
    public bool Active
    {
        get
        {
            return _active;
        }
        set
        {
            _active = value;
            OnActiveChanged();
        }
    }

    public void OnActiveChanged()
    {
        // When active the background gets BackgroundColor and the text TextColor; when inactive
        // the pair is swapped, so the tab reads as inverted.
        _background.color = _active ? BackgroundColor : TextColor;
        _text.color = _active ? TextColor : BackgroundColor;
    }
}
