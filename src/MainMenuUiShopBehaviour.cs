using System.Linq;
using DraviBex.PremiumShop;
using DraviBex.SharedLogic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using I2.Loc;
using ModernWarplanes.Upgrades;
using UnityDI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The hangar's shop for the item selected in the slider: shows its stats (a plane's from its Ship, at the player's
/// levels), its offer (the price, or owned with the price of the next upgrade or of speeding it up) and the player
/// level it asks for; buys it
/// with the game's currencies and starts or speeds up its upgrade, through the shared logic. The player is told when
/// the level or the currency falls short.
/// </summary>
public class MainMenuUiShopBehaviour : MonoBehaviour
{
    [SerializeField] private Text _offerText;
    [SerializeField] private Text _statsText;
    [SerializeField] private GameObject _requiredLevel;
    [SerializeField] private Text _requiredLevelText;

    private MainMenuUiItemSelector _selector;
    private BlackBirdPlayerInventory _inventory;
    private Purchaser _purchaser;

    private BB_Item SelectedItem
    {
        get { return _selector.SelectedItem != null ? _selector.SelectedItem.GetComponentSafe<BB_Item>() : null; }
    }

    private void Awake()
    {
        _selector = FindObjectOfType<MainMenuUiItemSelector>();
        _inventory = FindObjectOfType<BlackBirdPlayerInventory>();
        _purchaser = ContainerHolder.Container.Resolve<Purchaser>();
    }

    private void OnEnable()
    {
        MainMenuUiItemSelector.OfferChanged += ShowOffer;
        UpgradesController.instance.onStateChanged += ShowOffer;
        _purchaser.OnProductPurchased += Purchased;
        ShowOffer();
    }

    private void OnDisable()
    {
        MainMenuUiItemSelector.OfferChanged -= ShowOffer;
        UpgradesController.instance.onStateChanged -= ShowOffer;
        _purchaser.OnProductPurchased -= Purchased;
    }

    public void HideRequairedLevel()
    {
        _requiredLevel.SetActive(false);
    }

    /// <summary>
    /// The buy button: buys the selected item if the player has the level it asks for and enough of each currency.
    /// </summary>
    public void BuyItem()
    {
        BB_Item item = SelectedItem;
        if (item == null || _inventory.HaveItem(item.itemId))
        {
            return;
        }

        int levelLock = item.GetComponentSafe<CurrencyOffer>().GetLevelLock();
        if (Utilities.GetPlayerLevel() < levelLock)
        {
            _requiredLevel.SetActive(true);
            Tell(string.Format(ScriptLocalization.Get("RequiredLevel"), levelLock));
            return;
        }

        SharedLogicCommand.PropertyModule.BuyProperty(item.itemId);
        if (_inventory.HaveItem(item.itemId))
        {
            Bought(item);
        }
        else
        {
            Tell(ScriptLocalization.Get("NotEnoughMoney"));
        }
    }

    /// <summary>
    /// The real-money buy button: asks the store for the selected item's product (Purchased follows once it is paid).
    /// </summary>
    public void BuyForMoney()
    {
        _purchaser.BuyProductID(SelectedItem.packageId);
    }

    /// <summary>
    /// A real-money item's product came with its receipt: a receipt held but not yet claimed is claimed now (a purchase
    /// restored); once the premium shop has given the item, it is unlocked.
    /// </summary>
    public void Purchased(Product product)
    {
        BB_Item item = SelectedItem;
        if (item == null || item.packageId != product.definition.id)
        {
            return;
        }
        if (!_inventory.HaveItem(item.itemId))
        {
            _purchaser.Claim(product);
        }
        if (_inventory.HaveItem(item.itemId))
        {
            Bought(item);
        }
    }

    /// <summary>
    /// The upgrade button: speeds up the selected item's running upgrade, or starts the upgrade to its next level.
    /// </summary>
    public void UpgradeItem()
    {
        BB_Item item = SelectedItem;
        UpgradesController upgrades = UpgradesController.instance;
        if (upgrades.state == UpgradesController.State.Upgrading && upgrades.currentUpgradeId != item.itemId)
        {
            Tell(ScriptLocalization.Get("UpgradeBusy"));
        }
        else if (upgrades.state == UpgradesController.State.Upgrading ? !upgrades.Force() : !upgrades.Upgrade(item.itemId))
        {
            Tell(ScriptLocalization.Get("NotEnoughMoney"));
        }
    }

    private void Bought(BB_Item item)
    {
        _selector.UnlockSelectItem();
        MainMenuUiBuyEffect effect = FindObjectOfType<MainMenuUiBehaviour>().buyEffect;
        effect.gameObject.SetActive(true);
        effect.StartEffect(item);
    }

    private void ShowOffer()
    {
        BB_Item item = SelectedItem;
        if (item == null)
        {
            return;
        }

        InventoryItem owned = _inventory.GetPlayerItem(item.itemId);
        CurrencyOffer offer = item.GetComponentSafe<CurrencyOffer>();
        if (owned == null)
        {
            _offerText.text = string.Join(" ", offer._costsList.Where(x => x.Type != CurrencyType.LEVEL).Select(x => x.Cost + " " + x.Type));
        }
        else
        {
            UpgradeDef upgrade = ContainerHolder.Container.Resolve<UpgradesModule>().GetUpgrade(item.itemId, owned.level + 1);
            _offerText.text = ScriptLocalization.Get("Owned") + (upgrade == null ? ""
                : UpgradesController.instance.currentUpgradeId == item.itemId
                ? " " + string.Format(ScriptLocalization.Get("SpeedUpPrice"), upgrade.ForcePrice, CurrencyType.Hard)
                : " " + string.Format(ScriptLocalization.Get("UpgradePrice"), upgrade.Price, upgrade.Currency));
        }

        _requiredLevel.SetActive(owned == null && Utilities.GetPlayerLevel() < offer.GetLevelLock());
        _requiredLevelText.text = string.Format(ScriptLocalization.Get("RequiredLevel"), offer.GetLevelLock());
        ShowStats(item, owned != null ? owned.level : 1);
    }

    /// <summary>
    /// A plane's stats are its Ship's at the level, with the equipped camouflage at its level; other items show their level.
    /// </summary>
    private void ShowStats(BB_Item item, int level)
    {
        Ship ship = item.GetComponentSafe<Ship>();
        if (ship == null)
        {
            _statsText.text = string.Format(ScriptLocalization.Get("ItemLevel"), level);
            return;
        }

        BB_Item material = BB_LodoutData.instance.shipMaterial.GetComponentSafe<BB_Item>();
        InventoryItem materialItem = material != null ? _inventory.GetPlayerItem(material.itemId) : null;
        ship.LoadSettings(item.itemId, level, material != null ? material.itemId : null, materialItem != null ? materialItem.level : 1);
        _statsText.text = string.Format(ScriptLocalization.Get("ShipStats"), ship.level, ship.prop_hpMax, ship._shipMetricsSpeedMax);
    }

    private void Tell(string message)
    {
        FindObjectOfType<MainMenuUiMessageBox>().ShowMessageBox(ScriptLocalization.Get("WARNING"), message, MainMenuUiMessageBoxType.Message);
    }
}
