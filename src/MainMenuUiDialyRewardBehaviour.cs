/*
 * Menu panel for one kind of daily reward that forwards its buttons to the rewards component whose
 * DailyRewardsType matches this panel's GameObject name. Going back, by the button or by Escape,
 * switches the main menu state back to the main menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MainMenuUiDialyRewardBehaviour : MainMenuUiPanelBase
{
    private com.lanlerex.dailyrewards.DailyRewardsInterface _dailyRewardsInterface;
    private MainMenuUiState               _uiStateBehaviour;

    public Button ResetButton;

    private void Awake()
    {
        // Both lookups run once in Awake; if no rewards component has a type equal to this
        // object's name, _dailyRewardsInterface stays null and the click handlers below will
        // throw.
        _uiStateBehaviour = Object.FindObjectOfType<MainMenuUiState>();
        _dailyRewardsInterface =
                Object.FindObjectsOfType<com.lanlerex.dailyrewards.DailyRewardsInterface>()
                     .FirstOrDefault(x => x.DailyRewardsType == name);
    }

    private void OnEnable()
    {
        if (ResetButton != null)
            ResetButton.gameObject.SetActive(Application.isEditor);
    }

    public override void ReturnBack()
    {
        base.ReturnBack();
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, true);
    }

    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();
        // Escape follows the base handling and then the same return path as the back action.
        ReturnBack();
    }
    
    public void OnClaimClick()
    {
        _dailyRewardsInterface.OnClaimClick();
    }

    public void OnBackClick()
    {
        _dailyRewardsInterface.CloseDialy();
    }

    public void OnResetClick()
    {
        _dailyRewardsInterface.OnResetClick();
    }
}
