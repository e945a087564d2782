/*
 * Handles premium purchases once the shop reports a claimed product. After dependency injection it
 * subscribes to OnClaimItem, strips the A/B prefix from the product id, and then either marks a
 * matching package as claimed or shows a reward message for a matching currency item; afterwards
 * it saves to the cloud. Devices are split into two purchase groups by the first character of the
 * device id, and group 1 gets product ids prefixed "group_b_". One instance survives scene loads,
 * and duplicates destroy themselves.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using DraviBex.ServerShared;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogic;
using UnityDI;
using ModernWarplanes.Server.DTO;

public class BillingManager : MonoBehaviour
{
    [Dependency]
    private WarplanesPremiumShop _premiumShop;
    [Dependency]
    private MoneyModule _moneyModule;
    public static BillingManager instance;

    bool mBillingInited;

    bool mWaitingForConsuming;

    string mLatestPayload;

    MainMenuUiMessageBox _messageBox;

	public int userPurchaseGroup{ get; private set; }

	public string userPurchasePrefix
	{	
		get
		{
			// Group 0 gets an empty prefix, so its product ids are used unchanged.
			if (userPurchaseGroup == 1)
				return "group_b_";
			return string.Empty;
		}
	}

    private MainMenuUiMessageBox MessageBox
    {
        get
        {
            if (_messageBox == null)
            {
                _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
            }
            return _messageBox;
        }
    }

	void Awake()
    {
        // Injection runs before the duplicate check, so _premiumShop is also set in a duplicate
        // that OnDestroy later runs on.
        UnityDI.ContainerHolder.Container.BuildUp(this);
        if (instance == null)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        _premiumShop.OnClaimItem.Subscribe(ProductConsumed);

        // The character code of the first id character modulo 2 gives 0 or 1. For example, '7'
        // (code 55) gives 1, which is group B.
        userPurchaseGroup = UnityEngine.SystemInfo.deviceUniqueIdentifier[0] % 2;
        Debug.Log ("[BM] ab group: " + UnityEngine.SystemInfo.deviceUniqueIdentifier + " -- " + userPurchaseGroup);
        foreach (var item in PremiumShopData.instance.allItems)
        {
            item.Initialize();
        }
    }

    void OnDestroy()
    {
        _premiumShop.OnClaimItem.Unsubscribe(ProductConsumed);
    }

    public void ProductConsumed(string productID, bool firstInapp)
    {
        // With prefix "group_b_", the id "group_b_gold_1" becomes "gold_1". An empty prefix always
        // matches StartsWith, and Substring(0) keeps the id as it is.
        mWaitingForConsuming = false;
        // The store's id carries the A/B group's prefix; the shop data names its items without it.
        productID = productID.Substring(productID.StartsWith(userPurchasePrefix) ? userPurchasePrefix.Length : 0);

        if (PremiumShopData.instance == null)
        {
            throw new NullReferenceException("Premium shop is null");
        }
        PremiumPackagesItem package = PremiumShopData.instance.GetPackageByName(productID) as PremiumPackagesItem;
        if (package != null)
        {
            package.PackageClaimed = true;
            // After a package claim, an open special-offer window is closed and the packages view
            // is refreshed, when they exist in the scene.
            var offer = FindObjectOfType<MainMenuUiSpecialOfferBehaviour>();
            if (offer != null)
                offer.CloseWindow();
            var packages = FindObjectOfType<MainMenuUiPackagesBehaviour>();
            if (packages != null)
                packages.CheckPackages();

            if (MessageBox != null)
            {
                MessageBox.ShowMessageBox(I2.Loc.ScriptLocalization.Get("REWARD"), 
                    I2.Loc.ScriptLocalization.Get("PackageEarnSucces"), MainMenuUiMessageBoxType.Message);
            }
        }
        else
        {
            // A non-package id is matched against every item. Ship and subscription rewards show
            // no message, and a name that occurs more than once shows a message for each match.
            foreach (PremiumShopItem item in PremiumShopData.instance.allItems)
            {
                if (item.Name == productID)
                {
                    if (item.RewardCategory == PremiumRewardCategory.Ships)
                        continue;
                    if (item.RewardCategory == PremiumRewardCategory.PremiumSubscription)
                        continue;



                    int bonus = (int)item.Count;
					// The first in-app purchase triples only the amount shown. For example, a
					// Count of 100 is displayed as 300.
					if (firstInapp)
						bonus *= 3;
                    if (MessageBox != null)
                    {
                        MessageBox.ShowMessageBox(I2.Loc.ScriptLocalization.Get("REWARD"),
                            I2.Loc.ScriptLocalization.Get("You got") + " <color=" + (item.CurrencyType == CurrencyType.Soft ? "orange" : "white") + "><size=40>" + bonus.ToString() + "</size></color> " + I2.Loc.ScriptLocalization.Get("gold coins. Thank you!"), MainMenuUiMessageBoxType.Message);
                    }
                }
            }
        }
        // The cloud save runs for every claim, including ids that match nothing.
        GooglePlayLogin.Instance.SaveDataToCloud();
    }
}
