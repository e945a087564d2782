// The hangar's part of the main menu: the main panel's item slider by category, the shop of the selected item, its
// buy, equip and upgrade buttons, the buy effect and the chat window.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The main panel carries the panel's behaviour with the item selector and the slider menu that it reads from its own
    /// object, the customizer with the turning place of the plane's model, and the nations' table.
    /// </summary>
    private static void MainPanelHangar(Transform mainPanel)
    {
        var go = mainPanel.gameObject;
        var panel = go.GetComponent<MainMenuUiMainPanelBehaviour>();
        if (panel == null)
        {
            panel = go.AddComponent<MainMenuUiMainPanelBehaviour>();
        }
        var selector = go.AddComponent<MainMenuUiItemSelector>();
        var slider = go.AddComponent<MainMenuUiAircraftSliderMenu>();
        var place = Add("ModelPlace", null).AddComponent<Turnable>();
        place.vec = new Vector3(0f, 0.5f, 0f);
        Set(go.AddComponent<BB_Customizer>(), "_modelPlace", place.transform);
        go.AddComponent<BB_NationBehaviour>();

        var categories = Add("Categories", mainPanel, typeof(RectTransform)).transform;
        MenuButton(categories, "Ships", slider.SortCategoryToShips);
        MenuButton(categories, "Cannons", slider.SortCategoryToCannons);
        MenuButton(categories, "Missiles", slider.SortCategoryToMissiles);
        MenuButton(categories, "Colors", slider.SortCatogoryToColor);
        MenuButton(categories, "Traps", slider.SortCategoryToTrap);
        SliderView(slider, mainPanel);

        var shop = Add("Shop", mainPanel, typeof(RectTransform)).AddComponent<MainMenuUiShopBehaviour>();
        Set(shop, "_statsText", Label(shop.transform, "Stats", ""));
        Set(shop, "_offerText", Label(shop.transform, "Offer", ""));
        var requiredLevel = Label(shop.transform, "RequiredLevel", "");
        requiredLevel.gameObject.SetActive(false);
        Set(shop, "_requiredLevel", requiredLevel.gameObject);
        Set(shop, "_requiredLevelText", requiredLevel);

        panel.haveItemGroup = (RectTransform)Add("Have", mainPanel, typeof(RectTransform)).transform;
        MenuButton(panel.haveItemGroup, "Equip", selector.OnItemSelected);
        var upgrade = MenuButton(panel.haveItemGroup, "Upgrade", shop.UpgradeItem).gameObject.AddComponent<BuyUpgradeMenuButton>();
        Set(upgrade, "_upgradeCaption", Label(upgrade.transform, "Caption", ""));
        Set(upgrade, "_upgradeTime", Label(upgrade.transform, "Time", ""));
        Set(panel, "_upgradeBtn", upgrade);
        panel.notHaveItemGroup = (RectTransform)Add("NotHave", mainPanel, typeof(RectTransform)).transform;
        MenuButton(panel.notHaveItemGroup, "Buy", shop.BuyItem);
        panel.buyRealButton = (RectTransform)Add("BuyReal", mainPanel, typeof(RectTransform)).transform;
        panel.buyRealButton.gameObject.SetActive(false);

        var alert = Add("Alert", MenuButton(mainPanel, "Chat", panel.ToggleChat).transform, typeof(RectTransform), typeof(Image));
        alert.SetActive(false);
        Set(panel, "ChatAlertIcon", alert);
        var chat = Add("ChatWindow", mainPanel, typeof(RectTransform)).AddComponent<MainMenuUIChatWindow>();
        var window = Add("Window", chat.transform, typeof(RectTransform), typeof(Image));
        window.SetActive(false);
        Set(chat, "_window", window);
        MenuChat(chat, window);

        // The buy effect waits hidden until a purchase shows it; the menu's MainMenuUiBehaviour.buyEffect finds it.
        var effect = Add("BuyEffect", mainPanel, typeof(RectTransform), typeof(Animator)).AddComponent<MainMenuUiBuyEffect>();
        effect._animator = effect.GetComponent<Animator>();
        effect._itemName = Label(effect.transform, "ItemName", "");
        effect._icon = Add("Icon", effect.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        effect.gameObject.SetActive(false);
    }

    /// <summary>
    /// The slider: a scroll view whose content gets a copy of the item template (icon, name, flag, lock, selection mark)
    /// for each item of the category, and the count of owned items over those listed.
    /// </summary>
    private static void SliderView(MainMenuUiAircraftSliderMenu slider, Transform mainPanel)
    {
        var view = Add("Slider", mainPanel, typeof(RectTransform), typeof(ScrollRect));
        slider.scrollRect = view.GetComponent<ScrollRect>();
        slider._scrollView = (RectTransform)view.transform;
        slider._ContentTransform = (RectTransform)Add("Content", view.transform, typeof(RectTransform)).transform;
        slider._countText = Label(mainPanel, "Count", "");

        var item = Add("Item", view.transform, typeof(RectTransform)).AddComponent<MainMenuUiAircraftSliderItem>();
        item._icon = Add("Icon", item.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        item._name = Label(item.transform, "Name", "");
        item._flag = Add("Flag", item.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        item._lock = Add("Lock", item.transform, typeof(RectTransform), typeof(Image));
        item._selectedMark = Add("Selected", item.transform, typeof(RectTransform), typeof(Image));
        item._selectedMark.SetActive(false);
        item.Menu = slider;
        slider._scrollViewItem = item.gameObject;
    }
}
