/*
 * Draws one on-screen marker made of an icon, a label and a distance text. The HUD manager calls
 * Initialize every frame to set content and visibility, and the other methods change rotation,
 * colour and font size.
 */
using UnityEngine;

public class HudMark : MonoBehaviour
{
    [SerializeField]private UnityEngine.UI.Text _label;
    [SerializeField]private UnityEngine.UI.Text _distance;
    [SerializeField]private UnityEngine.UI.Image _img;

    public void Initialize(Sprite sprite, float? spriteSize, string text = "", string distance = "")
    {
        // A null sprite hides the icon. A given spriteSize makes it a square of that many units,
        // and no size falls back to the sprite's native size.
        _img.gameObject.SetActive(sprite != null);
        if(sprite != null)
        {
            _img.sprite = sprite;
            if(spriteSize != null)
            {
                _img.rectTransform.sizeDelta = new Vector2(spriteSize.Value, spriteSize.Value);
            }
            else
            {
                _img.SetNativeSize();
            }
        }
        // A null or empty string deactivates its text object, so the label and the distance can be
        // hidden separately.
        _label.gameObject.SetActive(!string.IsNullOrEmpty(text));
        _label.text = text;

        _distance.gameObject.SetActive(!string.IsNullOrEmpty(distance));
        _distance.text = distance;
    }

    public void RotateImage(Quaternion rotation)
    {
        _img.rectTransform.rotation = rotation;
    }

    public void ChangeColor(Color color)
    {
        // The distance text keeps its own colour.
        _img.color = color;
        _label.color = color;
    }

    public void SetFontSize(int size)
    {
        _label.fontSize = size;
        _distance.fontSize = size;
    }

    public UnityEngine.UI.Image GetImage()
    {
        return _img;
    }
}
