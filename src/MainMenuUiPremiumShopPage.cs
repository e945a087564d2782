using System;
using System.Collections.Generic;
using System.Linq;
using DraviBex.PremiumShop;
using I2.Loc;
using UnityDI;
using UnityEngine;

/// <summary>
/// A page of the premium menu: an element per PremiumShopData item of its shop type, with what it gives and its store
/// price, bought with a click; with _packages, first an element per package not yet claimed, whose click opens the
/// package's special offer. The page is filled again each time it opens.
/// </summary>
public class MainMenuUiPremiumShopPage : MonoBehaviour
{
    [Dependency]
    private Purchaser _purchaser;
    public PremiumShopType _shopType;
    public bool _packages;
    public RectTransform _contentTransform;
    public UiPremiumShopElement _elementReference;
    private readonly List<UiPremiumShopElement> _elements = new List<UiPremiumShopElement>();
    private bool _started;

    private void Start()
    {
        ContainerHolder.Container.BuildUp(this);
        _started = true;
        Fill();
    }

    private void OnEnable()
    {
        if (_started)
        {
            Fill();
        }
    }

    private void Fill()
    {
        _elements.ForEach(x => Destroy(x.gameObject));
        _elements.Clear();
        _elementReference.gameObject.SetActive(false);

        string prefix = BillingManager.instance.userPurchasePrefix;
        if (_packages)
        {
            foreach (var package in PremiumShopData.instance._packagesList.Where(x => !x.PackageClaimed))
            {
                AddElement(package.Name, ScriptLocalization.Get("PremiumShop/" + package.Name), prefix, () => OpenPackage(package));
            }
        }
        foreach (var item in PremiumShopData.instance.allItems.Where(x => x.ShopType == _shopType))
        {
            string name = string.Format(ScriptLocalization.Get("PremiumShop/" + item.Name), (int)item.Count);
            AddElement(item.Name, name, prefix, () => _purchaser.BuyProductID(prefix + item.Name));
        }
    }

    /// <summary>
    /// A copy of the hidden template under the content, named after the item.
    /// </summary>
    private void AddElement(string itemName, string text, string prefix, Action onClick)
    {
        var element = Instantiate(_elementReference.gameObject).GetComponent<UiPremiumShopElement>();
        element.name = itemName;
        element.transform.SetParent(_contentTransform, false);
        element.gameObject.SetActive(true);
        element._nameText.text = text;
        element._priceText.text = _purchaser.GetPriceString(prefix + itemName);
        element.onClick = onClick;
        _elements.Add(element);
    }

    private static void OpenPackage(PremiumPackagesItem package)
    {
        FindObjectOfType<MainMenuUiState>().ChangeState(MainMenuUiState.UserInterfaceState.Packages, true);
        var offer = FindObjectOfType<MainMenuUiSpecialOfferBehaviour>();
        offer.LoadPackage(package);
        offer.StartTimer();
    }
}
