// The premium part of the main menu: the billing that claims purchases (kept from the first load of the menu), the
// premium menu's pages, the special offer panel, the package banner on the main panel with the day timer, and the
// hangar's real-money buy button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void PremiumScreens(Transform canvas, List<MainMenuUiPanel> panels)
    {
        if (!BillingManager.instance)
        {
            Add("Billing", null, typeof(BillingManager), typeof(GooglePlayLogin));
        }
        Engine.RegisterPrefab("Su35", () => PlaneModelPrefab("Su35"));
        canvas.gameObject.AddComponent<MainMenuUiDayTimer>();

        var pages = canvas.Find("PremiumMenu/Pages");
        PremiumPage(pages.Find("GCPacks"), PremiumShopType.GOLD)._packages = true;
        PremiumPage(pages.Find("CCPacks"), PremiumShopType.SILVER);
        PremiumPage(pages.Find("Subscriptions"), PremiumShopType.PREMIUM);

        var offer = Add("SpecialOffer", canvas, typeof(RectTransform)).AddComponent<MainMenuUiSpecialOfferBehaviour>();
        offer._packageDescriptionText = Label(offer.transform, "Description", "");
        offer._packageTimerText = Label(offer.transform, "Timer", "");
        offer._contentTransform = (RectTransform)Add("Content", offer.transform, typeof(RectTransform)).transform;
        var element = Add("Element", offer.transform, typeof(RectTransform)).AddComponent<UiSpecialOfferElement>();
        element._nameText = Label(element.transform, "Name", "");
        element._icon = Add("Icon", element.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        element._currencyCountText = Label(element.transform, "Count", "");
        element._currencyImage = Add("CurrencyIcon", element.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        offer._offerReference = element;
        Set(offer, "_iapText", Label(MenuButton(offer.transform, "Buy", offer.OnBuyClicked).transform, "Price", ""));
        MenuButton(offer.transform, "Close", offer.CloseWindow);
        panels.Add(Panel(offer.gameObject, MainMenuUiState.UserInterfaceState.Packages));

        var main = canvas.Find("MainPanel");
        var packages = Add("Packages", main, typeof(RectTransform)).AddComponent<MainMenuUiPackagesBehaviour>();
        packages._adsPackages = (RectTransform)Add("AdsPackages", packages.transform, typeof(RectTransform)).transform;
        var banner = Add("Banner", packages.transform, typeof(RectTransform), typeof(Image), typeof(Button)).AddComponent<MainMenuUiPackagesBanner>();
        banner.GetComponent<Button>().onClick.AddListener(banner.OnPackageClick);
        banner._packageNameText = Label(banner.transform, "Name", "");
        banner._packageTimerText = Label(banner.transform, "Timer", "");
        packages._packageBanner = banner;

        // The button that buys the selected real-money plane; its BoughtItemChecking claims a receipt already held.
        var buy = MenuButton(main.Find("BuyReal"), "Buy", main.Find("Shop").GetComponent<MainMenuUiShopBehaviour>().BuyForMoney);
        buy.gameObject.AddComponent<BoughtItemChecking>();
        Set(main.GetComponent<MainMenuUiMainPanelBehaviour>(), "_iapText", Label(buy.transform, "Price", ""));
    }

    /// <summary>A premium menu page: its content, and the hidden element template (name and price) that it copies.</summary>
    private static MainMenuUiPremiumShopPage PremiumPage(Transform page, PremiumShopType shopType)
    {
        var shop = page.gameObject.AddComponent<MainMenuUiPremiumShopPage>();
        shop._shopType = shopType;
        shop._contentTransform = (RectTransform)Add("Content", page, typeof(RectTransform)).transform;
        shop._elementReference = Add("Element", page, typeof(RectTransform), typeof(Image)).AddComponent<UiPremiumShopElement>();
        shop._elementReference._nameText = Label(shop._elementReference.transform, "Name", "");
        shop._elementReference._priceText = Label(shop._elementReference.transform, "Price", "");
        return shop;
    }
}
