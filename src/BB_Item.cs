using UnityEngine;

/// <summary>
/// One item of the game on its prefab (a plane, a gun, missiles, a camouflage or a trap): its database id, class,
/// nation and name. BB_LodoutData fills it from the definitions' item table.
/// </summary>
public class BB_Item : MonoBehaviour
{
    public string _dBidx;
    public ItemClass _itemClass;
    public NationType _nation;
    public string _displayName;
    public Sprite _icon;

    /// <summary>
    /// The store product that sells a real-money item.
    /// </summary>
    public string packageId;

    /// <summary>
    /// While the player does not own it, the hangar shows only its outline.
    /// </summary>
    public bool _hiddenEffect;

    /// <summary>
    /// A unique item's name shows in its own colour in offers.
    /// </summary>
    public ItemUniqueType _unique;

    public string itemId
    {
        get { return _dBidx; }
    }

    public string GetItemName()
    {
        return _displayName;
    }

    public string GetDisplayName()
    {
        return _displayName;
    }

    public Sprite GetIcon()
    {
        return _icon;
    }

    /// <summary>The item's class as the item tables name it: "Ship", "PrimaryWeapon", "SecondaryWeapon", "Color", "Ability".</summary>
    public string GetClass()
    {
        return ClassNames[(int)_itemClass];
    }

    private static readonly string[] ClassNames = { "Ship", "PrimaryWeapon", "SecondaryWeapon", "Color", "Ability" };
}
