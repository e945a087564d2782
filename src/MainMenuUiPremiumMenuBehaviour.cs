/*
 * Premium menu panel whose only behaviour is returning to the main menu state, through either its
 * back button or Escape.
 */
using UnityEngine;

public class MainMenuUiPremiumMenuBehaviour : MainMenuUiPanelBase
{
    private MainMenuUiState _uiStateBehaviour;

    private void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
    }

    public override void ReturnBack()
    {
        base.ReturnBack();

        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu);
    }

    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();

        ReturnBack();
    }
}
