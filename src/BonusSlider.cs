/*
 * Slider that can also show a signed bonus beside its value and change its icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusSlider : UiSlider
{
    [SerializeField] private Text _bonus;
    [SerializeField] private Image _icon;

    private float _bonusValue;

    /// <summary>
    /// Write-only: 5 shows " + 5", -2.5 shows " - 2.5" with the magnitude after the sign, and 0
    /// clears the text.
    /// </summary>
    public float bonusValue
    {
        set
        {
            _bonusValue = value;
            var sign = _bonusValue > 0 ? " + " : " - ";
            _bonus.text = _bonusValue != 0 ? sign + Mathf.Abs(_bonusValue) : string.Empty;
        }
    }

    public void SetIcon(Sprite icon)
    {
        _icon.sprite = icon;
    }
}
