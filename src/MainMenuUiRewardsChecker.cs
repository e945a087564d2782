/*
 * On start, switches the main menu to the round statistics state, but only when a RewardTracker
 * exists and reports received rewards.
 */
using UnityEngine;

public class MainMenuUiRewardsChecker : MonoBehaviour
{
    public RectTransform _roundStatsRectTransform;

    void Start()
    {
        RewardTracker _rewardTracker = GameObject.FindObjectOfType<RewardTracker>();

        if (_rewardTracker == null)
        {
            return;
        }

        if (!_rewardTracker.AnyRewardsRecived())
        {
            return;
        }

        MainMenuUiState _uiState = GameObject.FindObjectOfType<MainMenuUiState>();
        if (_uiState != null)
        {
            _uiState.ChangeState(MainMenuUiState.UserInterfaceState.RoundStats);
        }
    }
}
