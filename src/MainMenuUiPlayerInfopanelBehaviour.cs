/*
 * Player-info panel: it opens statistics or achievements as tabs 0 and 1 of its tab controller.
 * Back and Escape both return the UI state to the main menu. The UI state object is found in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiPlayerInfoPanelBehaviour : MainMenuUiPanelBase
{
    MainMenuUiState _uiStateBehaviour;
    public CustomTabs _tabsController;
    
    public override void ReturnBack()
    {
        base.ReturnBack();
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, true);
    }

    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();
        ReturnBack();
    }

    public void OpenStatistics()
    {
		_tabsController.OpenCustomTab(0);
    }
    
	public void OpenAchievements()
	{
		_tabsController.OpenCustomTab(1);
	}

    void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
    }
}
