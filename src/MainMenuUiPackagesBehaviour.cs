/*
 * Hides the ads-package block and the package banner, then shows the banner for the first premium
 * package that the player's level has unlocked and that is not yet claimed. It runs on Start and
 * on each enable, so level and claim changes show up whenever the menu comes back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainMenuUiPackagesBehaviour : MonoBehaviour
{
    public RectTransform _adsPackages;
    public MainMenuUiPackagesBanner _packageBanner;
    private List<PremiumPackagesItem> _activePackages;

    private void Start()
    {
        CheckPackages();
    }

    private void OnEnable()
    {
        CheckPackages();
    }

    public void CheckPackages()
    {
        _adsPackages.gameObject.SetActive(false);
        _packageBanner.gameObject.SetActive(false);
        // The list is rebuilt on each call, so packages from an earlier check do not carry over.
        _activePackages = new List<PremiumPackagesItem>();
        if (PremiumShopData.instance == null)
        {
            Debug.Log("Can't find UOW_PremiumShop");
            return;
        }

        var level = Utilities.GetPlayerLevel();
        foreach (var package in PremiumShopData.instance._packagesList)
        {
            // Example: at level 5, with packages needing 3 (claimed), 4 and 10, only the level-4
            // package is kept, and the banner shows it.
            if (package.RequiredLevel <= level && 
                package.PackageClaimed == false)
            {
                _activePackages.Add(package);
            }
        }

        if (_activePackages.Count > 0)
        {
            var package = _activePackages.First();
            _packageBanner.gameObject.SetActive(true);
            _packageBanner.StartShowPackage(package);
        }
    }
}
