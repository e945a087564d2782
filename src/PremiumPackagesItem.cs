using System;
using System.Collections.Generic;

/// <summary>
/// A premium package (a beginner's pack and the like): a bundle of currencies, ships and items sold once at a
/// discount to players of at least RequiredLevel. Its store product id is the purchase prefix plus Name.
/// </summary>
[Serializable]
public class PremiumPackagesItem
{
    private const string CLAIMED_PREFIX = "PackageClaimed.";

    public string Name;
    public string Description;
    public float DiscountValue;
    public bool IsUnlimited;
    public int RequiredLevel;
    public List<CurrencyCost> Currencies;
    public List<BB_Item> Ships;
    public List<BB_Item> Items;

    /// <summary>
    /// Set once the package is bought; kept on the device, so it is not offered again.
    /// </summary>
    public bool PackageClaimed
    {
        get { return PlayerPrefsExtended.GetBool(CLAIMED_PREFIX + Name); }
        set { PlayerPrefsExtended.SetBool(CLAIMED_PREFIX + Name, value); }
    }
}
