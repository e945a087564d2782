using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An amount of one currency on screen: setting RealValue makes the shown number count up to it.
/// </summary>
public class CurrencyUiView : MonoBehaviour
{
    public CurrencyType Type;
    public Text _valueText;

    float _shownValue;

    public int RealValue { get; set; }

    /// <summary>
    /// Counts at a speed that reaches the amount in about a second, whatever its size.
    /// </summary>
    void Update()
    {
        _shownValue = Mathf.MoveTowards(_shownValue, RealValue, Mathf.Max(RealValue, 1) * Time.deltaTime);
        _valueText.text = ((int)_shownValue).ToString();
    }
}
