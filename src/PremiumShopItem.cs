/*
 * Holds an inspector-configured premium shop entry whose count, event currency bonus and price
 * kind are filled from the shop module's definition for Name. Initialize must be called before
 * those values are read. If no definition matches Name, Count stays 1 and RewardPrice stays ByAds.
 */
using UnityEngine.Purchasing;
using System;
using DraviBex.SharedLogic.Modules;
using UnityDI;
using DraviBex.SharedLogicBase;
using UnityEngine;
using DraviBex.SharedLogic;

[Serializable]
public class PremiumShopItem
{
    public string Name;
    [Space]
    public PremiumRewardCategory RewardCategory;
    public CurrencyType CurrencyType;
    public ProductType iapType;
    public PremiumRewardPrice RewardPrice { get; private set; } = PremiumRewardPrice.ByAds;
    public PremiumShopType ShopType;
    [Dependency]
    DraviBex.SharedLogic.Modules.WarplanesPremiumShop _shopModule;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Count { get; private set; } = 1;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt eventCurrencyBonus { get; private set; }

    public void Initialize()
    {
        ContainerHolder.Container.BuildUp(this);
        var def = _shopModule.GetItemDef(Name);
        if (def == null)
            return;

        Count = def.Amount;
        eventCurrencyBonus = def.EventCurrency;
        // Items marked AvailableByAds are priced by ads; all others are priced at Full.
        RewardPrice = def.AvailableByAds ? PremiumRewardPrice.ByAds : PremiumRewardPrice.Full;
    }
}
