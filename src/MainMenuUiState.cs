/*
 * Holds the current main menu screen and announces each change through onStateChanged, along with
 * a flag saying whether the change should use a fade-out.
 */
using System;
using UnityEngine;

public class MainMenuUiState : MonoBehaviour
{
    public enum UserInterfaceState
    {
        Nothing = 0,
        MainMenu,
        PlayGame,
        Settings,
        DailyRewards,
        DailyRewardsPremium,
        CustomGames,
        Packages,
        PremiumMenu,
        PlayerInfo,
        RoundStats,
        Battle,
        Loading,
        Training
    }

    private bool _changeStateWithFadeout = true;
    
    private UserInterfaceState uiState = UserInterfaceState.MainMenu;
    public UserInterfaceState UiState
    {
        get => uiState;
        set
        {
            // Setting the same state again raises no event.
            if (value == uiState)
                return;
            uiState = value;
            onStateChanged?.Invoke(uiState);
        }
    }

    public Action<UserInterfaceState> onStateChanged;

    public void ChangeState(UserInterfaceState newState,bool changeStateWithFadeout = true)
    {
        AnalyticsHelpers.ChangeMenu(newState, Time.time);
        // Set before the state changes so listeners of onStateChanged read the new fade flag. The
        // analytics call and the flag still run when newState equals the current state.
        SetFadeoutChangeState(changeStateWithFadeout);
        UiState = newState;
    }

    public void SetFadeoutChangeState(bool changeStateWithFadeout)
    {
        _changeStateWithFadeout = changeStateWithFadeout;
    }

    public bool GetFadeoutChangeState()
    {
        return _changeStateWithFadeout;
    }
}
