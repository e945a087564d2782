using DraviBex.SharedLogic.Modules;
using UnityDI;
using UnityEngine;

/// <summary>
/// The items the player owns and their levels, as the shared logic keeps them in the player's profile: ownership in
/// PropertyModule (an item that asks for no currency is the player's from the start), levels in UpgradesModule.
/// </summary>
public class BlackBirdPlayerInventory : MonoBehaviour
{
    public bool HaveItem(string itemId)
    {
        return GetPlayerItem(itemId) != null;
    }

    /// <summary>
    /// The owned item with its level; null when the player does not own it.
    /// </summary>
    public InventoryItem GetPlayerItem(string itemId)
    {
        if (!ContainerHolder.Container.Resolve<PropertyModule>().HaveProperty(itemId))
        {
            return null;
        }

        return new InventoryItem { level = ContainerHolder.Container.Resolve<UpgradesModule>().GetLevel(itemId) };
    }
}
