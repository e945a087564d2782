/*
 * Fills three arrow-button selectors for a tournament loadout from the loadout data items.
 * Aircraft are items with a Ship component. Guns and missiles are VehWeapon items whose class is
 * PrimaryWeapon or SecondaryWeapon. Every entry also needs a BB_Item, which supplies its id and
 * display name. After filling, each selector picks the id stored as the default on
 * MainMenuUiTournament. The change handler set as each button's callback looks the item up by id,
 * shows its icon and writes the id back as the new default, so the next load selects it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiTournamentOptions : MonoBehaviour
{
    //arrow buttons::
    //--aircraft:
    public Image AicraftImage;
    public ArrowButton AircraftArrowButton;
    //--guns:
    public Image GunImage;
    public ArrowButton GunArrowButton;
    //--missiles:
    public Image MissilesImage;
    public ArrowButton MissilesArrowButton;

    private void Start()
    {
        LoadShips();
        LoadGuns();
        LoadMissiles();
    }

    private void LoadShips()
    {
        AircraftArrowButton.Content = new List<ArrowButtonContent>();
        AircraftArrowButton.Content.Clear();

        // The handler is assigned, not added, so calling LoadShips again replaces it rather than
        // stacking a second one.
        AircraftArrowButton.OnContenChanged = OnAircraftChanged;

        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            Ship shipComp = item.GetComponentSafe<Ship>();
            if (shipComp == null)
            {
                continue;
            }

            BB_Item itemComp = item.GetComponentSafe<BB_Item>();
            if (itemComp == null)
            {
                continue;
            }

            // Name holds the item id, which the change handlers and SelectArrowButtonByItem
            // compare against.
            AircraftArrowButton.Content.Add(new ArrowButtonContent { Name = itemComp.itemId, DisplayName = itemComp.GetDisplayName() });
        }

        // If the stored default id matches no entry, nothing is selected.
        SelectArrowButtonByItem(AircraftArrowButton, MainMenuUiTournament.DefaultAicraft);
    }
    /// <summary>
    /// Scans all items, not only the listed aircraft, for the first BB_Item whose id equals the
    /// entry's Name. If nothing matches, the image gets a null sprite and the stored default stays
    /// unchanged.
    /// </summary>
    public void OnAircraftChanged(ArrowButtonContent content)
    {
        Sprite sprite = null;
        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            BB_Item itemComp = item.GetComponentSafe<BB_Item>();
            // Items without a BB_Item are skipped, as the loaders skip them.
            if (itemComp != null && itemComp.itemId == content.Name)
            {
                sprite = itemComp.GetIcon();
                //Save Default Item
                MainMenuUiTournament.DefaultAicraft = itemComp.itemId;
                break;
            }
        }

        if (AicraftImage != null)
        {
            AicraftImage.sprite = sprite;
        }
    }

    private void LoadGuns()
    {
        GunArrowButton.Content = new List<ArrowButtonContent>();
        GunArrowButton.Content.Clear();

        GunArrowButton.OnContenChanged = OnGunChanged;

        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            VehWeapon weapon = item.GetComponentSafe<VehWeapon>();
            if (weapon == null)
            {
                continue;
            }

            BB_Item itemComp = item.GetComponentSafe<BB_Item>();
            if (itemComp == null)
            {
                continue;
            }

            // Only this class string tells guns from missiles. A VehWeapon with any other class
            // appears in neither list.
            if (itemComp.GetClass() != "PrimaryWeapon")
            {
                continue;
            }

            GunArrowButton.Content.Add(new ArrowButtonContent { Name = itemComp.itemId, DisplayName = itemComp.GetDisplayName() });
        }

        SelectArrowButtonByItem(GunArrowButton, MainMenuUiTournament.DefaultGun);
    }
    /// <summary>
    /// Uses the same lookup as OnAircraftChanged and stores the match as the default gun.
    /// </summary>
    public void OnGunChanged(ArrowButtonContent content)
    {
        Sprite sprite = null;
        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            BB_Item itemComp = item.GetComponentSafe<BB_Item>();
            if (itemComp != null && itemComp.itemId == content.Name)
            {
                sprite = itemComp.GetIcon();
                //Save Default Item
                MainMenuUiTournament.DefaultGun = itemComp.itemId;
                break;
            }
        }

        if (GunImage != null)
        {
            GunImage.sprite = sprite;
        }
    }


    private void LoadMissiles()
    {
        MissilesArrowButton.Content = new List<ArrowButtonContent>();
        MissilesArrowButton.Content.Clear();

        MissilesArrowButton.OnContenChanged = OnMissilesChanged;

        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            VehWeapon weapon = item.GetComponentSafe<VehWeapon>();
            if (weapon == null)
            {
                continue;
            }

            BB_Item itemComp = item.GetComponentSafe<BB_Item>();
            if (itemComp == null)
            {
                continue;
            }

            if (itemComp.GetClass() != "SecondaryWeapon")
            {
                continue;
            }

            MissilesArrowButton.Content.Add(new ArrowButtonContent { Name = itemComp.itemId, DisplayName = itemComp.GetDisplayName() });
        }

        SelectArrowButtonByItem(MissilesArrowButton, MainMenuUiTournament.DefaultMissiles);
    }
    /// <summary>
    /// Uses the same lookup as OnAircraftChanged and stores the match as the default missiles.
    /// </summary>
    public void OnMissilesChanged(ArrowButtonContent content)
    {
        Sprite sprite = null;
        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            BB_Item itemComp = item.GetComponentSafe<BB_Item>();
            if (itemComp != null && itemComp.itemId == content.Name)
            {
                sprite = itemComp.GetIcon();
                //Save Default Item
                MainMenuUiTournament.DefaultMissiles = itemComp.itemId;
                break;
            }
        }

        if (MissilesImage != null)
        {
            MissilesImage.sprite = sprite;
        }
    }
    /// <summary>
    /// Selects the first entry whose Name equals contentName and stops. With no match or an empty
    /// list, the button is left as it was.
    /// </summary>
    public void SelectArrowButtonByItem(ArrowButton button, string contentName)
    {
        foreach (ArrowButtonContent item in button.Content)
        {
            if (item.Name == contentName)
            {
                button.SelectContent(item);
                return;
            }
        }
    }
}
