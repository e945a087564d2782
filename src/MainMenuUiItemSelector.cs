/*
 * Tracks the item the shop has selected and publishes it. Each selection recomputes whether the
 * player owns the item and which CurrencyOffer applies, then raises static events that every
 * instance shares. Unlocking rebuilds the scroll view on the same game object, refreshes that
 * state, saves the last equipment and reports the unlocked item's class and id.
 */
using UnityEngine;
using System;

public class MainMenuUiItemSelector : MonoBehaviour
{
    BlackBirdPlayerInventory _inventory;

    MainMenuUiScrollViewBehaviour _scrollViewBehaviour;

    GameObject _selectedItem;

    public GameObject SelectedItem
    {
        get
        {
            return _selectedItem;
        }
        private set
        {
            // The setter runs even when the same object is assigned again, so listeners are
            // notified on every SelectItem call.
            _selectedItem = value;

            OnSelectedItemChanged(_selectedItem);

            if (onSelectedItemChanged != null)
                onSelectedItemChanged(_selectedItem);
        }
    }

    CurrencyOffer _offer;
    public CurrencyOffer Offer
    {
        get { return _offer; }
        set
        {
            if (_offer != value)
            {
                _offer = value;
            }

            // OfferChanged fires on every assignment, including one that leaves the offer
            // unchanged.
            if (OfferChanged != null)
                OfferChanged();
        }
    }

    public static event Action OfferChanged;
    public static event Action<GameObject> onSelectedItemChanged;

    public event Action<ItemClass, string> onItemUnlocked;

    /// <summary>
    /// Does the player have selected item?
    /// </summary>
    public bool HaveSelectedItem = true;

    private void Awake()
    {
        _inventory = FindObjectOfType<BlackBirdPlayerInventory>();
        _scrollViewBehaviour = gameObject.GetComponentSafe<MainMenuUiScrollViewBehaviour>();
    }

    string GetItemId(GameObject item)
    {
        return item.GetComponentSafe<BB_Item>().itemId;
    }

    void OnSelectedItemChanged(GameObject item)
    {
        HaveSelectedItem = _inventory.HaveItem(GetItemId(item));
        Offer = item.GetComponentSafe<CurrencyOffer>();
    }

    public void SelectItem(GameObject item)
    {
        SelectedItem = item;
    }

    public void UnlockSelectItem()
    {
        if (SelectedItem == null)
            throw new NullReferenceException("No selected item for unlock");

        // The list is rebuilt first, ownership and offer are recomputed afterwards, and
        // onItemUnlocked is raised last.
        if (_scrollViewBehaviour != null)
            _scrollViewBehaviour.GenerateScrollView();

        OnSelectedItemChanged(SelectedItem);

        if (BB_Customizer.instance != null)
            BB_Customizer.instance.SaveLastEquip();

        OnItemUnlocked(SelectedItem);
    }

    /// <summary>
    /// Switches the customizer to its best equipment, then asks the slider menu on this object to
    /// mark the item now equipped in its category.
    /// </summary>
    public void OnItemSelected()
    {
        if (BB_Customizer.instance != null)
            BB_Customizer.instance.ChangeToBestEquipment();

        if (_scrollViewBehaviour != null)
            _scrollViewBehaviour.GetComponentSafe<MainMenuUiAircraftSliderMenu>().SelectFromUsingCategory();
    }

    /// <summary>
    /// Reads SelectedItem rather than its argument, and raises nothing when the item has no
    /// BB_Item.
    /// </summary>
    private void OnItemUnlocked(GameObject selectedItem)
    {
        if (SelectedItem == null)
            return;

        BB_Item bbItem = SelectedItem.GetComponentSafe<BB_Item>();

        if (bbItem != null)
            if (onItemUnlocked != null)
                onItemUnlocked(bbItem._itemClass, bbItem.itemId);
    }
}
