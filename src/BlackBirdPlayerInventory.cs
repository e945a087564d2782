using UnityEngine;

/// <summary>
/// The items the player owns and their levels. They live in the player's profile, written through PlayerPrefsProxy
/// (the shared logic's PlayerPrefs) as the level under "Item_" + id. A free item is the player's from the start.
/// </summary>
public class BlackBirdPlayerInventory : MonoBehaviour
{
    private const string ItemKey = "Item_";

    public bool HaveItem(string itemId)
    {
        return GetPlayerItem(itemId) != null;
    }

    /// <summary>
    /// The owned item with its level; null when the player does not own it. A free item never bought is at level 1.
    /// </summary>
    public InventoryItem GetPlayerItem(string itemId)
    {
        int level = PlayerPrefsProxy.GetInt(ItemKey + itemId, 0);

        if (level == 0 && IsFree(itemId))
        {
            level = 1;
        }

        return level > 0 ? new InventoryItem { level = level } : null;
    }

    private static bool IsFree(string itemId)
    {
        GameObject item = BB_LodoutData.instance != null ? BB_LodoutData.instance.GetItemById(itemId) : null;
        CurrencyOffer offer = item.GetComponentSafe<CurrencyOffer>();

        return offer != null && offer.IsFree();
    }
}
