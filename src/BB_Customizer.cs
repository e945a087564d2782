using UnityEngine;

/// <summary>
/// The hangar's fitting room: the item selected in the shop is tried on the loadout. Keeping the equipment saves the
/// owned items tried on; the best equipment puts the last saved item back wherever the player does not own the one tried.
/// The equipped plane's model stands on the model place, so the hangar shows what is tried on or equipped.
/// </summary>
public class BB_Customizer : MonoBehaviour
{
    public static BB_Customizer instance { get; private set; }

    [SerializeField] private Transform _modelPlace;

    private GameObject _shownShip;
    private GameObject _model;

    private void Awake()
    {
        instance = this;
        MainMenuUiItemSelector.onSelectedItemChanged += TryOn;
    }

    private void Start()
    {
        ShowShip();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }

        MainMenuUiItemSelector.onSelectedItemChanged -= TryOn;
    }

    private void TryOn(GameObject item)
    {
        BB_LodoutData.instance.Equip(item);
        ShowShip();
    }

    public void SaveLastEquip()
    {
        BB_LodoutData.instance.SaveEquip();
    }

    public void ChangeToBestEquipment()
    {
        BB_LodoutData.instance.SaveEquip();
        BB_LodoutData.instance.LoadEquip();
        ShowShip();
    }

    /// <summary>
    /// A copy of the equipped plane's prefab on the model place, replaced when another plane is equipped.
    /// </summary>
    private void ShowShip()
    {
        GameObject ship = BB_LodoutData.instance.ship;
        if (_modelPlace == null || ship == _shownShip)
        {
            return;
        }

        if (_model != null)
        {
            Destroy(_model);
        }

        _shownShip = ship;
        _model = ship != null ? Instantiate(ship, _modelPlace) : null;
    }

    /// <summary>
    /// The loadout can fly when the player owns every equipped item; otherwise the owned equipment is put back.
    /// </summary>
    public bool CheckPlayerInventory()
    {
        BB_LodoutData loadout = BB_LodoutData.instance;

        foreach (ItemClass itemClass in System.Enum.GetValues(typeof(ItemClass)))
        {
            GameObject item = loadout.GetEquippedItemByClass(itemClass);

            if (item != null && !loadout.inventory.HaveItem(item.GetComponent<BB_Item>().itemId))
            {
                ChangeToBestEquipment();
                return false;
            }
        }

        return true;
    }
}
