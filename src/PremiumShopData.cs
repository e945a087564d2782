/*
 * A ScriptableObject loaded from Resources that holds premium shop items in seven category lists,
 * plus a separate package list, and answers lookups by name. allItems joins the categories in a
 * fixed order on first use, and the lookups return the first entry whose name matches, or null.
 * Editor context-menu actions stamp each item's ShopType from the list it sits in and log a
 * tab-separated dump of all items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ModernWarplanes.Server.DTO;

/// <summary>
/// DONT USE THIS CAUSE WE USING GOOGLE SPREADSHEET ATM
/// </summary>
[CreateAssetMenu(fileName = "PremiumShopData", menuName = "Settings/PremiumShopData")]
[Obsolete("Use google spreadsheet, page PremiumShopData")]
public class PremiumShopData : ScriptableObject
	{
    [SerializeField]
    public List<PremiumShopItem> goldShop;
    [SerializeField]
    public List<PremiumShopItem> silverShop;
    [SerializeField]
    public List<PremiumShopItem> premiumShop;
    [Space]
    [SerializeField]
    public List<PremiumShopItem> planes;
    [SerializeField]
    public List<PremiumShopItem> weapons;
    [SerializeField]
    public List<PremiumShopItem> materials;
    [SerializeField]
    public List<PremiumShopItem> other;

    [Header("Begginer Packages and etc")]
    public List<PremiumPackagesItem> _packagesList;

    static PremiumShopData _instance;
    List<PremiumShopItem> _allItems;
    const string _path = "PremiumShopData";

    public static PremiumShopData instance
    {
        get
        {
            // The load is retried while the asset is missing. In that case an error is logged and
            // null is returned, so callers must handle null.
            if (_instance == null)
            {
                _instance = Resources.Load<PremiumShopData>(_path);
            }
            if (_instance == null)
            {
                Debug.LogError("Can't load UOW_PremiumShop resource");
            }
            return _instance;
        }
    }

    public List<PremiumShopItem> allItems
    {
        get 
        {
            // The list is rebuilt when it is null or empty, so an asset whose category lists are
            // all empty rebuilds on every access. Once built, later changes to the category lists
            // are not reflected.
            if (_allItems == null || _allItems.Count == 0)
            {
                BuildAllItems();
            }
            return _allItems; 
        }
    }


    /// <summary>
    /// Linear search in the order gold, silver, premium, planes, weapons, materials, other; the
    /// first match wins.
    /// </summary>
    public PremiumShopItem GetRewardByName(string name)
    {
        foreach (PremiumShopItem item in allItems)
        {
            if (item.Name == name)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches only _packagesList, which allItems does not include.
    /// </summary>
    public PremiumPackagesItem GetPackageByName(string rewardName)
    {
        foreach (PremiumPackagesItem package in _packagesList)
        {
            if (package.Name == rewardName)
            {
                return package;
            }
        }
        return null;
    }

    void BuildAllItems()
    {
        // AddRange throws on a null list, so every category list must be assigned.
        _allItems = new List<PremiumShopItem>();
        _allItems.AddRange(goldShop);
        _allItems.AddRange(silverShop);
        _allItems.AddRange(premiumShop);
        _allItems.AddRange(planes);
        _allItems.AddRange(weapons);
        _allItems.AddRange(materials);
        _allItems.AddRange(other);
    }

    [ContextMenu("Change data types automaticly")]
    void ChangeDataShopTypes()
    {
        // Makes each item's ShopType agree with the list it is stored in; this runs from the
        // inspector context menu.
        goldShop.ForEach(item => item.ShopType = PremiumShopType.GOLD);
        silverShop.ForEach(item => item.ShopType = PremiumShopType.SILVER);
        premiumShop.ForEach(item => item.ShopType = PremiumShopType.PREMIUM);
        planes.ForEach(item => item.ShopType = PremiumShopType.PLANES);
        weapons.ForEach(item => item.ShopType = PremiumShopType.WEAPONS);
        materials.ForEach(item => item.ShopType = PremiumShopType.MATERIALS);
        other.ForEach(item => item.ShopType = PremiumShopType.OTHER);
    }

	[ContextMenu("Print shop data")]
    void PrintShopData()
    {
        string shopStr = string.Empty;
        foreach (var item in allItems)
        {
            // Each item adds one line of eight tab-separated columns, ready to paste as a table
            // row.
            shopStr += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n",
                item.Name,
                item.RewardCategory,
                item.RewardPrice,
                item.CurrencyType,
                item.iapType,
                item.eventCurrencyBonus,
                item.Count,
                item.ShopType);
        }

        Debug.Log(shopStr);
    }
}
