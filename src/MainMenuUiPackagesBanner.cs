/*
 * Shows one premium package in a main menu banner. StartShowPackage sets the package and its
 * localized name, and from then on every frame rewrites the countdown from the shared day timer. A
 * click switches the menu to the packages state and loads the same package into that state's
 * special offer panel.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MainMenuUiPackagesBanner : MonoBehaviour
{

    public Text _packageNameText;
    public Text _packageTimerText;

    private MainMenuUiSpecialOfferBehaviour OfferBehaviour;

    private PremiumPackagesItem _package;

    private MainMenuUiDayTimer _dayTimer;
    private MainMenuUiBehaviour _ui;

    private void Awake()
    {
        _ui = FindObjectOfType<MainMenuUiBehaviour>();
        if (_ui != null)
        {
            // The null-conditional chain leaves OfferBehaviour null when the UI has no such panel
            // or the panel lacks the component.
            OfferBehaviour = _ui.GetPanelByState(MainMenuUiState.UserInterfaceState.Packages)?.Panel?.GetComponent<MainMenuUiSpecialOfferBehaviour>();
        }
        
       
        _dayTimer = FindObjectOfType<MainMenuUiDayTimer>();
    }

    private void Update()
    {
        UpdatePackage();
    }

    public void StartShowPackage(PremiumPackagesItem pack)
    {
        _package = pack;
        _packageNameText.text = ScriptLocalization.Get("PremiumShop/" + pack.Name);
    }

	private void UpdatePackage()
	{
		if (_package == null)
		    return;

	    // The timer value is used as seconds, e.g. 3725 becomes 1 hour, 2 minutes and 5 seconds.
	    var timeStamp = new TimeSpan(0, 0, 0 , _dayTimer.GetTimer());
        _packageTimerText.text = _package.IsUnlimited ? "--:--:--" : Utilities.TimeStampToTimeString(timeStamp);
	}

    public void OnPackageClick()
    {
        var state = FindObjectOfType<MainMenuUiState>();
        state.ChangeState(MainMenuUiState.UserInterfaceState.Packages, true);

        OfferBehaviour.LoadPackage(_package);
        OfferBehaviour.StartTimer();
    }
}
