using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loadout last equipped, as the profile keeps it: the item of each slot, refreshed each time the loadout loads its
/// equipment.
/// </summary>
public class BB_LastEquipBehaviour : MonoBehaviour
{
    [System.Serializable]
    public class EquipItem
    {
        public ItemType Type;
        public string _value;
    }

    private static readonly Dictionary<ItemType, ItemClass> Slots = new Dictionary<ItemType, ItemClass>
    {
        { ItemType.SHIP, ItemClass.SHIP },
        { ItemType.PRIMARYGUN, ItemClass.PRIMARYWEAPON },
        { ItemType.SECONDARYGUN, ItemClass.SECONDARYWEAPON },
        { ItemType.COLOR, ItemClass.COLOR }
    };

    public List<EquipItem> _lastEquip = new List<EquipItem>();

    private void Start()
    {
        // Refreshed before it listens: the first read may load the equipment, which would refresh it twice over.
        Refresh();
        BB_LodoutData.instance.onEquipLoaded += Refresh;
    }

    private void OnDestroy()
    {
        if (BB_LodoutData.instance != null)
        {
            BB_LodoutData.instance.onEquipLoaded -= Refresh;
        }
    }

    private void Refresh()
    {
        _lastEquip.Clear();
        foreach (var slot in Slots)
        {
            var item = BB_LodoutData.instance.GetEquippedItemByClass(slot.Value);
            if (item != null)
            {
                _lastEquip.Add(new EquipItem { Type = slot.Key, _value = item.GetComponent<BB_Item>().itemId });
            }
        }
    }
}
