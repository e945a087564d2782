/*
 * Finds the store product whose id matches the selected item's package id and, if that product
 * already has a receipt, passes it to the shop as purchased. The shop and the selector are looked
 * up in the scene when first used and then cached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using DraviBex.PremiumShop;

public class BoughtItemChecking : MonoBehaviour
{
    private MainMenuUiShopBehaviour _shop;
    /// <summary>
    /// While no shop is found, each access searches the scene again.
    /// </summary>
    private MainMenuUiShopBehaviour shop
    {
        get
        {
            if (_shop == null)
            {
                _shop = FindObjectOfType<MainMenuUiShopBehaviour>();
            }
            return _shop;
        }
    }
    private MainMenuUiItemSelector _selector;
    private MainMenuUiItemSelector selector
    {
        get
        {
            if (_selector == null)
            {
                _selector = FindObjectOfType<MainMenuUiItemSelector>();
            }
            return _selector;
        }
    }

    public void Check()
    {
        Purchaser purchaser = UnityDI.ContainerHolder.Container.Resolve<Purchaser>();

        BB_Item item = null;
        if (selector != null && selector.SelectedItem != null)
        {
            item = SafeGetComponent.GetComponentSafe<BB_Item>(selector.SelectedItem);
        }

        // If there is no selected item or no product matches, p stays null and nothing is
        // reported.
        Product p = item != null ? purchaser.Products.FirstOrDefault(x => x.definition.id == item.packageId) : null;
        if (p != null && p.hasReceipt && shop != null)
        {
            shop.Purchased(p);
        }
    }
}
