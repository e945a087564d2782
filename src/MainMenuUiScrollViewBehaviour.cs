/*
 * Base for scroll lists built from a hidden template item, tracking one selected item. Subclasses
 * override GenerateScrollView to clone items after the base clears the old ones, and override
 * OnScrollViewChangeItem to react to a pick. Selection goes through SelectScrollViewitem, which
 * clears every mark and then sets the property, whose setter marks the new item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiScrollViewBehaviour : MonoBehaviour
{
    public ScrollRect scrollRect;

    public RectTransform _ContentTransform;
    public RectTransform _scrollView;
    public GameObject _scrollViewItem;

    protected MainMenuUiScrollViewItem _selectedWeaponShopScrollItem;
    public List<MainMenuUiScrollViewItem> _scrollViewItems = new List<MainMenuUiScrollViewItem>();

    [Header("Нельзя выделять тоже самое?")]
    public bool SkipDublicatedSelections = true;

    public MainMenuUiScrollViewItem SelectedWeaponShopScrollItem
    {
        get
        {
            return _selectedWeaponShopScrollItem;
        }
        set
        {
            // When SkipDublicatedSelections is on, assigning the current item again does nothing,
            // so the change hook fires only on real changes.
            if (SkipDublicatedSelections && _selectedWeaponShopScrollItem == value)
                return;
            _selectedWeaponShopScrollItem = value;
            OnScrollViewChangeItem(_selectedWeaponShopScrollItem);
        }
    }

    protected virtual void Awake()
    {
        if (_scrollViewItem == null)
        {
            // Without an assigned template, the first child of _scrollView is used; it is hidden
            // so that only its clones show.
            _scrollViewItem = _scrollView.transform.GetChild(0).gameObject;
        }

        if (_scrollViewItem != null)
            _scrollViewItem.gameObject.SetActive(false);
    }

    protected virtual void OnScrollViewChangeItem(MainMenuUiScrollViewItem selectedItem)
    {
        // A null selection still reaches subclass overrides but marks nothing here.
        if (selectedItem == null)
            return;

        selectedItem.IsSelected = true;
    }

    public virtual void GenerateScrollView()
    {
        DestroyScrollViewItems();
    }

    /// <summary>
    /// Must be always after GenerateScrollView
    /// </summary>
    public void SelectFirstScrollViewIteIfEmpty()
    {
        // An existing selection is left alone, and with an empty list nothing is selected.
        if (SelectedWeaponShopScrollItem != null)
            return;

        if (_scrollViewItems.Count == 0)
            return;

        SelectScrollViewitem(_scrollViewItems.First());
    }

    public void SelectScrollViewitem(MainMenuUiScrollViewItem item)
    {
        // The current item chosen again keeps its mark when duplicates are skipped.
        if (SkipDublicatedSelections && _selectedWeaponShopScrollItem == item)
            return;
        DeselectScrollViewItems();
        SelectedWeaponShopScrollItem = item;
    }

    protected void DestroyScrollViewItems()
    {
        foreach (var item in _scrollViewItems)
        {
            if (item == null)
                continue;
            // Null entries, such as items already destroyed elsewhere, are skipped, and the list
            // is emptied for the next build.
            Destroy(item.gameObject);
        }
        _scrollViewItems.Clear();
    }

    protected virtual void DeselectScrollViewItems()
    {
        foreach (var item in _scrollViewItems)
        {
            item.IsSelected = false;
        }
    }

    protected virtual void SelectMarkUsedItem()
    {
    }
}
