/*
 * Item details screen for an in-game event offer: Init shows the price and currency icon, records
 * the stats of the player's equipped plane, weapons and camouflage, then builds the same stats
 * with the offered item swapped into its slot. Three BonusSliders show armour, damage and speed
 * for that combination, scaled by the camouflage percentages, and are coloured by comparison with
 * the equipped set. SetCurrentInfo must run before SetSlidersInfo, which reuses the equipped stats
 * for the slots the item does not fill. Buy runs the caller's callback and closes the screen
 * through the Gui; Close only closes it.
 */
using I2.Loc;
using ModernWarplanes.Definitions;
using DraviBex.UI;
using UnityEngine;
using UnityEngine.UI;

public class IngameEventItemDetailsScreen : MonoBehaviour
{

    [SerializeField] private Text _caption;
    [SerializeField] private Image _icon;
    [SerializeField] private BonusSlider _armorSlider;
    [SerializeField] private BonusSlider _damageSlider;
    [SerializeField] private BonusSlider _speedSlider;
    [SerializeField] private Text _price;
    [SerializeField] private Image _currencyIcon;

    /// <summary>
    /// Set by Init; Buy and Close use it, so they need Init to have run first.
    /// </summary>
    private Gui _gui;
    private string _itemId;
    private System.Action _onBuyPressed;
    private BB_LastEquipBehaviour _lastEquip;
    private CurrencyBehaviour _currencyBehaviour;
    /// <summary>
    /// The _equipped fields hold the current loadout's stats, filled by SetCurrentInfo; the _item
    /// fields describe the loadout with the offered item in place, filled by SetSlidersInfo.
    /// </summary>
    private MainMenuUiAircraftCharacteristics.PlaneData _equippedPlaneData = new MainMenuUiAircraftCharacteristics.PlaneData();
    private MainMenuUiAircraftCharacteristics.PlaneData _itemPlaneData = new MainMenuUiAircraftCharacteristics.PlaneData();
    private MainMenuUiAircraftCharacteristics.WeaponData _equippedPrimaryData = new MainMenuUiAircraftCharacteristics.WeaponData();
    private MainMenuUiAircraftCharacteristics.WeaponData _itemPrimaryData = new MainMenuUiAircraftCharacteristics.WeaponData();
    private MainMenuUiAircraftCharacteristics.WeaponData _equippedSecondaryData = new MainMenuUiAircraftCharacteristics.WeaponData();
    private MainMenuUiAircraftCharacteristics.WeaponData _itemSecondaryData = new MainMenuUiAircraftCharacteristics.WeaponData();
    private MainMenuUiAircraftCharacteristics.MaterialData _equippedMaterialData = new MainMenuUiAircraftCharacteristics.MaterialData();
    private MainMenuUiAircraftCharacteristics.MaterialData _itemMaterialData = new MainMenuUiAircraftCharacteristics.MaterialData();

    /// <summary>
    /// Found in the scene on first use and cached; while none exists, each access searches again.
    /// </summary>
    private BB_LastEquipBehaviour LastEquip
    {
        get
        {
            if (_lastEquip == null)
            {
                _lastEquip = FindObjectOfType<BB_LastEquipBehaviour>();
            }

            return _lastEquip;
        }
    }
    
    /// <summary>
    /// Same lazy lookup; with no CurrencyBehaviour in the scene, Init leaves the currency icon as
    /// it was.
    /// </summary>
    private CurrencyBehaviour CurrencyBehaviour
    {
        get
        {
            if (_currencyBehaviour == null)
            {
                _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
            }

            return _currencyBehaviour;
        }
    }
    
    /// <summary>
    /// Caption and icon are not set here but through SetUiData.
    /// </summary>
    public void Init(Gui gui, string itemId, int price, CurrencyType currency, System.Action onBuyPressed)
    {
        _gui = gui;
        _itemId = itemId;
        _onBuyPressed = onBuyPressed;
        _price.text = price.ToString();

        if (CurrencyBehaviour != null)
        {
            var curr = CurrencyBehaviour.GetCurency(currency);
            // A currency that GetCurency does not find clears the icon.
            _currencyIcon.sprite = curr != null ? curr.Icon : null;
        }
        
        // Order matters: the equipped stats must be in place before the item's stats borrow them
        // and the sliders compare against them.
        SetCurrentInfo();
        SetSlidersInfo();
    }

    public void SetUiData(string caption, Sprite icon)
    {
        _caption.text = caption;
        _icon.sprite = icon;
    }

    private void SetSlidersInfo()
    {
        // An id missing from the loadout data returns before any slider is touched.
        var item = BB_LodoutData.instance.GetItemById(_itemId);
        if (item == null)
        {
            return;
        }
        var itemData = item.GetComponentSafe<BB_Item>();
        // Definitions are matched on both id and owned level, which is 1 when the player does not
        // own the item.
        var lvl = GetItemLvl(itemData._dBidx);
        var itemId = itemData._dBidx;
        
        switch (itemData._itemClass)
        {
            case ItemClass.SHIP:
                
                // Only the plane's armour, speed and damage come from its definition; the
                // camouflage and weapon slots take the equipped values, so the sliders show the
                // loadout with just the plane changed.
                var planeData = DefinitionsContainer.instance != null 
                                && DefinitionsContainer.instance.data != null 
                                && DefinitionsContainer.instance.data.planesData != null
                    ? DefinitionsContainer.instance.data.planesData.Find(x => x.id == itemId && x.level == lvl): null;

                // Without a matching definition, the item slot keeps whatever it held before.
                if(planeData != null)
                {
                    _itemPlaneData.armor = planeData.hp;
                    _itemPlaneData.speed = planeData.metricsSpeedMax;
                    _itemPlaneData.damage = planeData.showingDamage;
                }

                _itemMaterialData = _equippedMaterialData;
                _itemPrimaryData = _equippedPrimaryData;
                _itemSecondaryData = _equippedSecondaryData;
                break;
            
            // A cannon contributes only primary damage; the other slots are the equipped ones.
            case ItemClass.PRIMARYWEAPON:
                var cannonData = DefinitionsContainer.instance != null 
                                 && DefinitionsContainer.instance.data != null 
                                 && DefinitionsContainer.instance.data.cannonsData != null 
                    ? DefinitionsContainer.instance.data.cannonsData.Find(x => x.id == itemId && x.level == lvl): null;

                if(cannonData != null)
                {
                    _itemPrimaryData.damage = cannonData.showingDmg;
                }
                
                _itemMaterialData = _equippedMaterialData;
                _itemSecondaryData = _equippedSecondaryData;
                _itemPlaneData = _equippedPlaneData;
                break;
            
            case ItemClass.SECONDARYWEAPON:
                
                // A missile contributes only secondary damage; the other slots are the equipped
                // ones.
                var missleData = DefinitionsContainer.instance != null
                                 && DefinitionsContainer.instance.data != null
                                 && DefinitionsContainer.instance.data.misslesData != null
                    ? DefinitionsContainer.instance.data.misslesData.Find(x => x.id == itemId && x.level == lvl) : null;

                if(missleData != null)
                {
                    _itemSecondaryData.damage = missleData.showingDmg;
                }
                _itemMaterialData = _equippedMaterialData;
                _itemPrimaryData = _equippedPrimaryData;
                _itemPlaneData = _equippedPlaneData;
                break;
            
            case ItemClass.COLOR:
                // Camouflage sets the three percentage multipliers; plane and weapon stats stay
                // the equipped ones.
                var materialData = DefinitionsContainer.instance != null
                                   && DefinitionsContainer.instance.data != null
                                   && DefinitionsContainer.instance.data.camouflageData != null
                    ? DefinitionsContainer.instance.data.camouflageData.Find(x => x.id == itemId && x.level == lvl) : null;

                if(materialData != null)
                {
                    _itemMaterialData.armorMultiplier = materialData.armor;
                    _itemMaterialData.damageMultiplier = materialData.damage;
                    _itemMaterialData.speedMultiplier = materialData.speed;
                }
                
                _itemPrimaryData = _equippedPrimaryData;
                _itemSecondaryData = _equippedSecondaryData;
                _itemPlaneData = _equippedPlaneData;

                break;
            // Other classes log and still redraw the sliders from the data already held.
            default:
                Debug.Log("Not supported");
                break;
        }
        
        SetSlidersLimits();
        UpdateArmorSlider();
        UpdateDamageSlider();
        UpdateSpeedSlider();
    }

    private void SetSlidersLimits()
    {
        // limits[0] holds the minimums and limits[1] the maximums, so at least two entries are
        // needed; without definitions the sliders keep their current ranges.
        if (DefinitionsContainer.instance == null || DefinitionsContainer.instance.data == null || DefinitionsContainer.instance.data.limits == null)
        {
            return;
        }
        
        var limits = DefinitionsContainer.instance.data.limits;

        _armorSlider._slider.minValue = limits[0].hp;
        _armorSlider._slider.maxValue = limits[1].hp;
        // The damage range sums cannon, missile and plane damage, matching the total that
        // UpdateDamageSlider shows.
        _damageSlider._slider.minValue = limits[0].cannonDmg + limits[0].missileDmg + limits[0].planeDamage;
        _damageSlider._slider.maxValue = limits[1].cannonDmg + limits[1].missileDmg + limits[1].planeDamage;
        _speedSlider._slider.minValue = limits[0].speed;
        _speedSlider._slider.maxValue = limits[1].speed;
    }
    
    private void SetCurrentInfo()
    {
        // Each equipped entry fills only the slot for its Type; an entry with no matching
        // definition leaves that slot's earlier values.
        foreach (var equipedItem in LastEquip._lastEquip)
        {

            var itemClass = equipedItem.Type;
            // The entry's _value is the item id used both for the level lookup and for the
            // definition match.
            var itemlvl = GetItemLvl(equipedItem._value);
            var itemId = equipedItem._value;

            switch (itemClass)
            {
                case ItemType.SHIP:

                    var planeData = DefinitionsContainer.instance != null 
                                    && DefinitionsContainer.instance.data != null 
                                    && DefinitionsContainer.instance.data.planesData != null
                        ? DefinitionsContainer.instance.data.planesData.Find(x => x.id == itemId && x.level == itemlvl): null;

                    if(planeData != null)
                    {
                        _equippedPlaneData.armor = planeData.hp;
                        _equippedPlaneData.speed = planeData.metricsSpeedMax;
                        _equippedPlaneData.damage = planeData.showingDamage;
                    }
                    break;
            
                case ItemType.PRIMARYGUN:
                    var cannonData = DefinitionsContainer.instance != null 
                                     && DefinitionsContainer.instance.data != null 
                                     && DefinitionsContainer.instance.data.cannonsData != null 
                        ? DefinitionsContainer.instance.data.cannonsData.Find(x => x.id == itemId && x.level == itemlvl): null;

                    if(cannonData != null)
                    {
                        _equippedPrimaryData.damage = cannonData.showingDmg;
                    }
                    break;
            
                case ItemType.SECONDARYGUN:

                    var missleData = DefinitionsContainer.instance != null
                                     && DefinitionsContainer.instance.data != null
                                     && DefinitionsContainer.instance.data.misslesData != null
                        ? DefinitionsContainer.instance.data.misslesData.Find(x => x.id == itemId && x.level == itemlvl) : null;

                    if(missleData != null)
                    {
                        _equippedSecondaryData.damage = missleData.showingDmg;
                    }
                    break;
            
                case ItemType.COLOR:
                
                    var materialData = DefinitionsContainer.instance != null
                                       && DefinitionsContainer.instance.data != null
                                       && DefinitionsContainer.instance.data.camouflageData != null
                        ? DefinitionsContainer.instance.data.camouflageData.Find(x => x.id == itemId && x.level == itemlvl) : null;

                    if(materialData != null)
                    {
                        _equippedMaterialData.armorMultiplier = materialData.armor;
                        _equippedMaterialData.damageMultiplier = materialData.damage;
                        _equippedMaterialData.speedMultiplier = materialData.speed;
                    }
                    break;
            
                default:
                    Debug.Log("Not supported");
                    break;
            }
        }
    }

    /// <summary>
    /// Owned level of the item, or 1 when there is no loadout inventory or the player does not own
    /// it.
    /// </summary>
    private int GetItemLvl(string id)
    {
        int lvl = 1;
        if(BB_LodoutData.instance == null || BB_LodoutData.instance.inventory == null) return lvl;

        var inventory = BB_LodoutData.instance.inventory;

        var inventoryItem = inventory.GetPlayerItem(id);
        if(inventoryItem != null) lvl = inventoryItem.level;

        return lvl;
    }
    
    private void UpdateArmorSlider()
    {
        // armorMultiplier is a percent bonus: 20 gives 1.2, so base armour 500 shows as 600, and
        // -10 gives 0.9.
        float armorMod = (100f + _itemMaterialData.armorMultiplier) / 100f;
        _armorSlider.Value = Mathf.Round(_itemPlaneData.armor * armorMod);

        // Positive wins if either the base or the multiplier is higher, even when the other is
        // lower; negative needs neither to be higher and one to be lower; equal on both counts is
        // default.
        if (_itemPlaneData.armor > _equippedPlaneData.armor || _itemMaterialData.armorMultiplier > _equippedMaterialData.armorMultiplier)
        {
            _armorSlider.UsePositiveColor();
        }
        else if (_itemPlaneData.armor < _equippedPlaneData.armor || _itemMaterialData.armorMultiplier < _equippedMaterialData.armorMultiplier)
        {
            _armorSlider.UseNegativeColor();
        }
        else
        {
            _armorSlider.UseDefaultColor();
        }
    }

    private void UpdateDamageSlider()
    {
        float damageMod = (100f + _itemMaterialData.damageMultiplier) / 100f;
        // Damage is the total of both weapons and the plane, e.g. 40 + 60 + 100 = 200, which a
        // damage multiplier of -10 turns into 180.
        var itemWeaponsDamage = _itemPrimaryData.damage + _itemSecondaryData.damage + _itemPlaneData.damage;
        var currentWeaponsDamage = _equippedPrimaryData.damage + _equippedSecondaryData.damage + _equippedPlaneData.damage;
        _damageSlider.Value = Mathf.Round(itemWeaponsDamage * damageMod);
        
        // Same colour rule as armour, compared on the damage totals.
        if (itemWeaponsDamage > currentWeaponsDamage || _itemMaterialData.damageMultiplier > _equippedMaterialData.damageMultiplier)
        {
            _damageSlider.UsePositiveColor();
        }
        else if (itemWeaponsDamage < currentWeaponsDamage || _itemMaterialData.damageMultiplier < _equippedMaterialData.damageMultiplier)
        {
            _damageSlider.UseNegativeColor();
        }
        else
        {
            _damageSlider.UseDefaultColor();
        }
    }

    private void UpdateSpeedSlider()
    {
        float speedMod = (100f + _itemMaterialData.speedMultiplier) / 100f;
        // Same percent scaling as armour: speed 800 with multiplier 5 shows 840.
        _speedSlider.Value = Mathf.Round(_itemPlaneData.speed * speedMod);

        if (_itemPlaneData.speed > _equippedPlaneData.speed || _itemMaterialData.speedMultiplier > _equippedMaterialData.speedMultiplier)
        {
            _speedSlider.UsePositiveColor();
        }
        else if (_itemPlaneData.speed < _equippedPlaneData.speed || _itemMaterialData.speedMultiplier < _equippedMaterialData.speedMultiplier)
        {
            _speedSlider.UseNegativeColor();
        }
        else
        {
            _speedSlider.UseDefaultColor();
        }
    }
    
    /// <summary>
    /// The callback runs before the screen closes; with no callback the screen just closes.
    /// </summary>
    public void Buy()
    {
        _onBuyPressed?.Invoke();
        _gui.Close(gameObject);
    }

    public void Close()
    {
        _gui.Close(gameObject);
    }
}
