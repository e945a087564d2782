using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item in the hangar's slider, named after its item: its icon, name and nation's flag, and a lock while the player
/// does not own it.
/// </summary>
public class MainMenuUiAircraftSliderItem : MainMenuUiScrollViewItem
{
    public Image _icon;
    public Text _name;
    public Image _flag;
    public GameObject _lock;

    public MainMenuUiAircraftSliderMenu Menu;

    private BB_Item _ship;

    public BB_Item Ship
    {
        get { return _ship; }
        set
        {
            _ship = value;
            name = value.itemId;
            _icon.sprite = value._icon;
            _name.text = value.GetItemName();
        }
    }

    public Nation Nation
    {
        set { _flag.sprite = value.Flag; }
    }

    public bool IsBlocked
    {
        set { _lock.SetActive(value); }
    }

    /// <summary>
    /// Scrolls the menu so that the entry is in view: the first entry at the start, the last at the end.
    /// </summary>
    public void OnSelected()
    {
        int count = Menu._scrollViewItems.Count;

        if (Menu.scrollRect != null && count > 1)
        {
            Menu.scrollRect.horizontalNormalizedPosition = (float)Menu._scrollViewItems.IndexOf(this) / (count - 1);
        }
    }
}
