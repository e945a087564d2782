using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One entry of a premium shop page: what it gives and its store price; a click buys it or opens its offer.
/// </summary>
public class UiPremiumShopElement : MonoBehaviour, IPointerClickHandler
{
    public Text _nameText;
    public Text _priceText;
    public Action onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick();
    }
}
