using System;
using System.Collections.Generic;
using System.Linq;
using DraviBex.SharedLogic;
using ModernWarplanes.Definitions;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's loadout, kept across scene loads: every item prefab of the game (built once from the definitions'
/// item table), the equipped item of each class (saved in the profile through PlayerPrefsProxy) and the level the
/// game is in.
/// </summary>
[RequireComponent(typeof(BlackBirdPlayerInventory))]
public class BB_LodoutData : MonoBehaviour
{
    private const string EquipKey = "Equip_";

    public static BB_LodoutData instance { get; private set; }

    /// <summary>
    /// Raised each time the equipment is loaded from the profile.
    /// </summary>
    public Action onEquipLoaded;

    /// <summary>
    /// The last scene loaded on its own; scenes added to it (gui, environment) leave it.
    /// </summary>
    public string sceneName { get; private set; }

    private GameObject[] _items;
    private Dictionary<ItemClass, GameObject> _equipped;

    public BlackBirdPlayerInventory inventory
    {
        get { return GetComponent<BlackBirdPlayerInventory>(); }
    }

    public GameObject ship { get { return GetEquippedItemByClass(ItemClass.SHIP); } }
    public GameObject primaryWeapon { get { return GetEquippedItemByClass(ItemClass.PRIMARYWEAPON); } }
    public GameObject secondaryWeapon { get { return GetEquippedItemByClass(ItemClass.SECONDARYWEAPON); } }
    public GameObject shipMaterial { get { return GetEquippedItemByClass(ItemClass.COLOR); } }
    public GameObject ability { get { return GetEquippedItemByClass(ItemClass.ABILITY); } }

    /// <summary>
    /// Every item prefab, in the order of the item table.
    /// </summary>
    public GameObject[] Items
    {
        get
        {
            if (_items == null)
            {
                _items = DefinitionsContainer.instance.data.itemsData.Select(BuildItem).ToArray();
            }

            return _items;
        }
    }

    private void Awake()
    {
        // The loadout that came from an earlier scene stays; the one of a scene loaded again goes.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        sceneName = SceneManager.GetActiveScene().name;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void Start()
    {
        LoadEquip();
    }

    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        instance = null;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single)
        {
            sceneName = scene.name;
        }
    }

    public GameObject GetItemById(string itemId)
    {
        return Array.Find(Items, x => x.GetComponent<BB_Item>().itemId == itemId);
    }

    /// <summary>
    /// The equipped item of the class; null when the item table has none of that class.
    /// </summary>
    public GameObject GetEquippedItemByClass(ItemClass itemClass)
    {
        if (_equipped == null)
        {
            LoadEquip();
        }

        GameObject item;
        _equipped.TryGetValue(itemClass, out item);

        return item;
    }

    /// <summary>
    /// Puts the item in its class's slot until the equipment is loaded again; SaveEquip keeps it if it is owned.
    /// </summary>
    public void Equip(GameObject item)
    {
        if (_equipped == null)
        {
            LoadEquip();
        }

        _equipped[item.GetComponent<BB_Item>()._itemClass] = item;
    }

    /// <summary>
    /// Saves in the profile the equipped items that the player owns; a slot holding an item not owned keeps the saved one.
    /// </summary>
    public void SaveEquip()
    {
        if (_equipped == null)
        {
            return;
        }

        foreach (KeyValuePair<ItemClass, GameObject> slot in _equipped)
        {
            string itemId = slot.Value.GetComponent<BB_Item>().itemId;

            if (inventory.HaveItem(itemId))
            {
                PlayerPrefsProxy.SetString(EquipKey + slot.Key, itemId);
            }
        }
    }

    /// <summary>
    /// Equips in each class the item saved in the profile, else the first item of the class by level lock.
    /// </summary>
    public void LoadEquip()
    {
        _equipped = new Dictionary<ItemClass, GameObject>();

        foreach (IGrouping<ItemClass, GameObject> items in Items.GroupBy(x => x.GetComponent<BB_Item>()._itemClass))
        {
            GameObject saved = GetItemById(PlayerPrefsProxy.GetString(EquipKey + items.Key, null));

            _equipped[items.Key] = saved ?? items.OrderBy(x => x.GetComponent<CurrencyOffer>().GetLevelLock()).First();
        }

        if (onEquipLoaded != null)
        {
            onEquipLoaded();
        }
    }

    /// <summary>
    /// The row's prefab (Resources path Prefab) with the row's BB_Item and CurrencyOffer; a plane's prefab is a Ship of
    /// the row's nation.
    /// </summary>
    private static GameObject BuildItem(ItemDef def)
    {
        GameObject prefab = Resources.Load<GameObject>(def.Prefab);

        BB_Item item = prefab.GetComponentSafe<BB_Item>() ?? prefab.AddComponent<BB_Item>();
        item._dBidx = def.Id;
        item._itemClass = def.Class;
        item._nation = def.Nation;
        item._displayName = def.Name;
        item._hiddenEffect = def.Hidden;
        item.packageId = def.PackageId;

        CurrencyOffer offer = prefab.GetComponentSafe<CurrencyOffer>() ?? prefab.AddComponent<CurrencyOffer>();
        offer._costsList = def.Costs;
        offer._costType = def.PackageId == null ? ItemCostType.GameCurrency : ItemCostType.RealMoney;

        if (def.Class == ItemClass.SHIP)
        {
            Ship ship = prefab.GetComponentSafe<Ship>() ?? prefab.AddComponent<Ship>();
            ship._shipNation = def.Nation;
        }

        return prefab;
    }
}
