using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slider with its value written beside it; its fill shows whether the value is better, worse or the same as the one
/// it is compared with.
/// </summary>
public class UiSlider : MonoBehaviour
{
    public Slider _slider;
    [SerializeField] private Text _value;
    [SerializeField] private Image _fill;
    [SerializeField] private Color _defaultColor = Color.white;
    [SerializeField] private Color _positiveColor = Color.green;
    [SerializeField] private Color _negativeColor = Color.red;

    public float Value
    {
        set
        {
            _slider.value = value;
            _value.text = value.ToString();
        }
    }

    public void UseDefaultColor()
    {
        _fill.color = _defaultColor;
    }

    public void UsePositiveColor()
    {
        _fill.color = _positiveColor;
    }

    public void UseNegativeColor()
    {
        _fill.color = _negativeColor;
    }
}
