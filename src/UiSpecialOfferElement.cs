/*
 * Holds the UI references for one special offer entry's name, icon and currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpecialOfferElement : MonoBehaviour 
{
    public Text _nameText;
    public Image _icon;

    public Text _currencyCountText;
    public Image _currencyImage;
}
