/*
 * Opens sections of the premium shop from other menus. OpenGCPacks, OpenCCPacks and
 * OpenSubscriptions switch the UI to the PremiumMenu state. Two frames later they open tab 0, 1 or
 * 2 of the TabPanel on that menu's panel. OnAcceptGoingToBank sends COIN to the first tab and RC
 * to the second, recording the click source in analytics first; other currencies do nothing.
 */
using System.Collections;
using Facebook.Unity;
using FreeYourPlatform.Social;
using UnityDI;
using UnityEngine;

public class MainMenuUiTransfer : MonoBehaviour
{
    public void OnAcceptGoingToBank(CurrencyType currency)
    {
        if (currency == CurrencyType.COIN)
        {
            OnAcceptGoingToBankGold();
        }
        else if (currency == CurrencyType.RC)
        {
            OnAcceptGoingToBankSoft();
        }
    }

    public void OpenGCPacks()
    {
        StartCoroutine(OpenTabByIndex(0));
    }
    
    public void OpenCCPacks()
    {
        StartCoroutine(OpenTabByIndex(1));
    }
    
    public void OpenSubscriptions()
    {
        StartCoroutine(OpenTabByIndex(2));
    }

    System.Collections.IEnumerator OpenTabByIndex(int index)
    {
        MainMenuUiState _uiState = GameObject.FindObjectOfType<MainMenuUiState>();
        _uiState.ChangeState(MainMenuUiState.UserInterfaceState.PremiumMenu);

        // Two end-of-frame waits give the state change time to activate the premium menu before
        // its panel and tabs are looked up.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        var uiBehaviour = GameObject.FindObjectOfType<MainMenuUiBehaviour>();
        var panel = uiBehaviour.GetPanelByState(MainMenuUiState.UserInterfaceState.PremiumMenu);

        MainMenuUiPremiumMenuBehaviour premiumMenu = panel.Panel.gameObject.GetComponentSafe<MainMenuUiPremiumMenuBehaviour>();

        CaltaTix.Legion.UI.TabPanel tabs = premiumMenu.GetComponentSafe<CaltaTix.Legion.UI.TabPanel>();
        tabs.OpenCustomTab(index);
    }

    private void OnAcceptGoingToBankGold()
    {
        AnalyticsHelpers.LastTransferToPremiumShop = "Buy_for_hard_click";
        Analytic.PremiumShopClick("Buy_for_hard_click", AnalyticsHelpers.SessionNumber.ToString());
        OpenGCPacks();
    }

    private void OnAcceptGoingToBankSoft() {
        AnalyticsHelpers.LastTransferToPremiumShop = "Buy_for_soft_click";
        Analytic.PremiumShopClick("Buy_for_soft_click", AnalyticsHelpers.SessionNumber.ToString());
        OpenCCPacks();
    }
}
