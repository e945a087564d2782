/*
 * Opens a store listing when clicked, and offers a static promo message box whose download button
 * opens the same listing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DraviBex.UI;
using I2.Loc;

public class OpenStorePage : MonoBehaviour, IPointerClickHandler // required interface when using the OnPointerClick method.
{
    public void OnPointerClick(PointerEventData eventData)
    {
        BrowseStore();
    }

    public static void BrowseStore()
    {
        Application.OpenURL("market://details?id=com.lorralio.deepwaters");
    }

    public static void ShowStoreAd()
    {
        // Button A gets a single-space label, while button B carries the localized download text
        // and calls BrowseStore.
        GenericMessageBoxScreen.Show(new GenericMessageBoxDef()
        {
            Caption = ScriptLocalization.Get("pacific_warships_promo_1"),
            Description = ScriptLocalization.Get("pacific_warships_promo_2"),
            Prefab = "PacificWarships",
            ButtonALabel = " ",
            ButtonBLabel = ScriptLocalization.Get("download_now"),
            ButtonBAction = BrowseStore
        });
    }

}
