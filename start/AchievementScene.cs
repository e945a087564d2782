// The main menu's achievements and in-game event (scene "Loduot"): the player info's achievements page (the list, the
// selected achievement's status and rewards) over the achievement assets; the event's values from
// Resources/IngameEvent.json, its store window and item details screen (prefabs), and the last equipped loadout.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using ModernWarplanes;
using SpecialStore;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static readonly JsonSerializerOptions EventJson = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// Canvas/PlayerInfo/Pages/Achievements: List/Content/&lt;id&gt; (Name, Progress, Claim), Name, Status, Icon,
    /// RewardSoft, RewardHard; the roots AchievementSystem and LastEquip; the event button starts hidden until the
    /// event runs; the store EventStore(Clone) (Balance, Content/&lt;item&gt;, Close) and Gui/IngameEventItemDetails.
    /// </summary>
    private static void AchievementAndEventScreens(Transform canvas)
    {
        var system = Add("AchievementSystem", null).AddComponent<AchievementSystem>();
        Set(system, "_achievements", new List<Achievement>
        {
            Resources.Load<Achievement>("Achievements/FirstFlight"),
            Resources.Load<Achievement>("Achievements/Veteran"),
            Resources.Load<Achievement>("Achievements/Survivor")
        });
        AchievementsPage(canvas.Find("PlayerInfo/Pages/Achievements"));

        Add("LastEquip", null, typeof(BB_LastEquipBehaviour));
        canvas.Find("MainPanel/Event").gameObject.SetActive(false);
        Engine.RegisterPrefab("EventStore", EventStorePrefab);
        Engine.RegisterPrefab(EventSpecialStore.DetailsPrefab, ItemDetailsPrefab);
        var ingameEvent = ContainerHolder.Container.Resolve<IngameEventController>();
        using (var json = JsonDocument.Parse(Resources.Load<TextAsset>("IngameEvent").text))
        {
            foreach (var value in json.RootElement.EnumerateObject())
            {
                var field = typeof(IngameEventController).GetField(value.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(ingameEvent, value.Value.Deserialize(field.FieldType, EventJson));
            }
        }
        Set(ingameEvent, "_storePrefab", Resources.Load<GameObject>("EventStore").GetComponent<EventSpecialStoreView>());
    }

    private static void AchievementsPage(Transform page)
    {
        var panel = page.gameObject.AddComponent<MainMenuUiPlayerInfoAchievementPanelBehaviour>();
        var list = Add("List", page, typeof(RectTransform), typeof(ScrollRect));
        panel.scrollRect = list.GetComponent<ScrollRect>();
        panel._scrollView = (RectTransform)list.transform;
        panel._ContentTransform = (RectTransform)Add("Content", list.transform, typeof(RectTransform)).transform;
        var item = Add("Item", list.transform, typeof(RectTransform)).AddComponent<AchievementUiItem>();
        item._name = Label(item.transform, "Name", "");
        item._progress = Label(item.transform, "Progress", "");
        item._claimButton = MenuButton(item.transform, "Claim", item.Claim).gameObject;
        item._selectedMark = Add("Selected", item.transform, typeof(RectTransform), typeof(Image));
        panel._scrollViewItem = item.gameObject;
        panel.AchievementName = Label(page, "Name", "");
        panel.AchievementStatus = Label(page, "Status", "");
        panel.Icon = EventImage(page, "Icon");
        panel.RewardSoft = Label(page, "RewardSoft", "");
        panel.SoftIcon = EventImage(panel.RewardSoft.transform, "Icon");
        panel.RewardHard = Label(page, "RewardHard", "");
        panel.HardIcon = EventImage(panel.RewardHard.transform, "Icon");
    }

    private static GameObject EventStorePrefab()
    {
        var store = Add("EventStore", null, typeof(RectTransform), typeof(Image)).AddComponent<EventSpecialStoreView>();
        Set(store, "_balance", Label(store.transform, "Balance", ""));
        Set(store, "_content", (RectTransform)Add("Content", store.transform, typeof(RectTransform)).transform);
        var line = Add("Item", store.transform, typeof(RectTransform), typeof(Image), typeof(Button));
        Label(line.transform, "Label", "");
        Set(store, "_itemReference", line.GetComponent<Button>());
        MenuButton(store.transform, "Close", store.Close);
        return store.gameObject;
    }

    /// <summary>The item details: caption, icon, the armor, damage and speed sliders, price, currency icon, buy and close.</summary>
    private static GameObject ItemDetailsPrefab()
    {
        var screen = Add(EventSpecialStore.DetailsPrefab, null, typeof(RectTransform), typeof(Image)).AddComponent<IngameEventItemDetailsScreen>();
        Set(screen, "_caption", Label(screen.transform, "Caption", ""));
        Set(screen, "_icon", EventImage(screen.transform, "Icon"));
        Set(screen, "_armorSlider", StatSlider(screen.transform, "Armor"));
        Set(screen, "_damageSlider", StatSlider(screen.transform, "Damage"));
        Set(screen, "_speedSlider", StatSlider(screen.transform, "Speed"));
        Set(screen, "_price", Label(screen.transform, "Price", ""));
        Set(screen, "_currencyIcon", EventImage(screen.transform, "CurrencyIcon"));
        MenuButton(screen.transform, "Buy", screen.Buy);
        MenuButton(screen.transform, "Close", screen.Close);
        return screen.gameObject;
    }

    /// <summary>A stat slider: the value's text, the fill that its colour shows on, the bonus text and an icon.</summary>
    private static BonusSlider StatSlider(Transform parent, string name)
    {
        var go = Add(name, parent, typeof(RectTransform), typeof(Slider));
        var slider = go.AddComponent<BonusSlider>();
        slider._slider = go.GetComponent<Slider>();
        SetDeclared(typeof(UiSlider), slider, "_value", Label(go.transform, "Value", ""));
        SetDeclared(typeof(UiSlider), slider, "_fill", EventImage(go.transform, "Fill"));
        Set(slider, "_bonus", Label(go.transform, "Bonus", ""));
        Set(slider, "_icon", EventImage(go.transform, "Icon"));
        return slider;
    }

    private static Image EventImage(Transform parent, string name)
    {
        return Add(name, parent, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    }

    /// <summary>Sets a private serialized field that a base class declares.</summary>
    private static void SetDeclared(Type type, Component component, string field, object value)
    {
        type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
