using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A weapon button on the battle HUD: the fill shows the reload, the text the rounds left, red when none is left.
/// </summary>
public class UiReloadingWidget : MonoBehaviour
{
    public Image _reloadFill;
    public Text _countText;
    public Color _readyColor = Color.white;
    public Color _emptyColor = Color.red;

    /// <summary>
    /// Reload progress from 0 to 1; the count text is kept.
    /// </summary>
    public void Input(float reloading, bool isEmpty)
    {
        _reloadFill.fillAmount = Mathf.Clamp01(reloading);
        _countText.color = isEmpty ? _emptyColor : _readyColor;
    }

    public void Input(string count, float reloading, bool isEmpty)
    {
        _countText.text = count;
        Input(reloading, isEmpty);
    }
}
