using UnityEngine;

namespace com.lanlerex.dailyrewards
{
    /// <summary>
    /// The menu's side of one set of daily rewards (DailyRewardsType names the set, as DailyRewards.DailyRewardType does):
    /// opens its panel, the menu state of the same name.
    /// </summary>
    public class DailyRewardsInterface : MonoBehaviour
    {
        public string DailyRewardsType = "DailyRewards";

        public void OpenDialyPanel()
        {
            FindObjectOfType<MainMenuUiState>().ChangeState(DailyRewardsType == "DailyRewards"
                ? MainMenuUiState.UserInterfaceState.DailyRewards
                : MainMenuUiState.UserInterfaceState.DailyRewardsPremium, true);
        }
    }
}
