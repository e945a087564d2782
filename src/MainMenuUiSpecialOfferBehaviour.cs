/*
 * Shows one premium package offer: its store price, a localized description with the discount, a
 * countdown refreshed every second, and a cell for each currency, ship and item it holds.
 * LoadPackage must run before StartTimer and OnBuyClicked, since both use the stored package; it
 * fills the texts and rebuilds the cells from a hidden template. The price lookup and the purchase
 * use the same product id, the user purchase prefix followed by the package name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityDI;
using UnityEngine.Purchasing;
using Purchaser = DraviBex.PremiumShop.Purchaser;


public class MainMenuUiSpecialOfferBehaviour : MonoBehaviour
{
    [Dependency]
    private Purchaser _purchaser;
    public Text _packageDescriptionText;
    public Text _packageStandartPriceText;
    public Text _packageButtonPriceText;
    public Text _packageTimerText;
    public RectTransform _contentTransform;
    public UiSpecialOfferElement _offerReference;
    private PremiumPackagesItem _package;
    private MainMenuUiDayTimer _dayTimer;
    /// <summary>
    /// Cells cloned from _offerReference; ClearElements destroys all of them before each rebuild,
    /// and the template itself is never in this list.
    /// </summary>
    public List<UiSpecialOfferElement> _premiumPacks = new List<UiSpecialOfferElement>();
    [SerializeField]
    private Text _iapText;
    /// <summary>
    /// Kept so that OnDisable can stop the countdown.
    /// </summary>
    private Coroutine _updateTimeCoroutine;

    private void Awake()
    {
        ContainerHolder.Container.BuildUp(this);
        _dayTimer = FindObjectOfType<MainMenuUiDayTimer>();
    }

    public void StartTimer()
    {
        this._updateTimeCoroutine = StartCoroutine(UpdatePackageTime());
    }

    private void OnDisable()
    {
        if (this._updateTimeCoroutine != null)
        {
            StopCoroutine(_updateTimeCoroutine);
        }
    }

    private IEnumerator UpdatePackageTime()
    {
        while (true)
        {
            // The loop ends once no package is loaded.
            if (_package == null)
                yield break;
            // GetTimer's value fills the seconds slot of TimeSpan(days, hours, minutes, seconds);
            // for example, 3700 gives 1 hour, 1 minute and 40 seconds.
            var timeStamp = new TimeSpan(0, 0, 0, _dayTimer.GetTimer());
            // Unlimited packages show dashes in place of a time.
            _packageTimerText.text = _package.IsUnlimited ? "--:--:--" : Utilities.TimeStampToTimeString(timeStamp);
            yield return new WaitForSeconds(1);
        }
    }

    public void OnBuyClicked()
    {
        _purchaser.BuyProductID(BillingManager.instance.userPurchasePrefix + _package.Name);
    }

    public void LoadPackage(PremiumPackagesItem package)
    {
        if (package == null)
            throw new NullReferenceException("Package is null");
        _package = package;
        _iapText.text = _purchaser.GetPriceString(BillingManager.instance.userPurchasePrefix + _package.Name);
        // DiscountValue is a fraction: 0.25 becomes "25%" in the {0} slot of the text found under
        // "PremiumShop/" plus the package Description.
        _packageDescriptionText.text = string.Format(ScriptLocalization.Get("PremiumShop/" + _package.Description), _package.DiscountValue * 100f + "%");
        GeneratePacks();
    }

    private void GeneratePacks()
    {
        ClearElements();
        // The template is hidden so only clones show; clones copy that inactive state, so
        // CreateElement turns each one on.
        _offerReference.gameObject.SetActive(false);

        var currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
        foreach (var currency in _package.Currencies)
        {
            var element = CreateElement();
            var handler = currencyBehaviour.GetCurency(currency.Type);
            element._nameText.gameObject.SetActive(false);
            element._icon.sprite = handler.BigIcon;
            element._currencyCountText.text = currency.Cost.ToString();
            element._currencyImage.sprite = handler.Icon;
            // Gold amounts get a fixed hex colour, and all other amounts are white.
            element._currencyCountText.color = currency.Type == CurrencyType.GOLD ? Utilities.HexToColor("ffa500ff") : Color.white;
        }
        foreach (var ship in _package.Ships)
        {
            var element = CreateElement();
            var shipHandler = ship.GetComponentSafe<Ship>();
            element._nameText.text = "<color=orange>" + ship._displayName + "</color>";
            // Ship and item cells show a name instead of a count, and unique ones are coloured
            // magenta.
            element._nameText.color = ship._unique == ItemUniqueType.UNIQUE ? Color.magenta : Color.white;
            element._icon.sprite = shipHandler._shipIcon;
            element._currencyCountText.gameObject.SetActive(false);
        }
        foreach (var ammo in _package.Items)
        {
            var element = CreateElement();
            element._nameText.text = ammo.GetDisplayName();
            element._nameText.color = ammo._unique == ItemUniqueType.UNIQUE ? Color.magenta : Color.white;
            element._icon.sprite = ammo.GetIcon();
            element._currencyCountText.gameObject.SetActive(false);
        }
    }

    private void ClearElements()
    {
        foreach (var element in _premiumPacks)
        {
            Destroy(element.gameObject);
        }
        _premiumPacks.Clear();
    }

    private UiSpecialOfferElement CreateElement()
    {
        var element = Instantiate(_offerReference.gameObject, transform.position, transform.rotation);
        var offerElement = element.GetComponentSafe<UiSpecialOfferElement>();
        // Passing false keeps the template's local layout under the content transform; local
        // position and scale are then reset to zero and one.
        element.transform.SetParent(_contentTransform, false);
        element.transform.localPosition = Vector3.zero;
        element.transform.localScale = Vector3.one;
        element.gameObject.SetActive(true);
        _premiumPacks.Add(offerElement);
        return offerElement;
    }

    public void CloseWindow()
    {
        // The window closes by setting the menu state back to MainMenu rather than by hiding this
        // object.
        FindObjectOfType<MainMenuUiState>().ChangeState(MainMenuUiState.UserInterfaceState.MainMenu);
    }
}
