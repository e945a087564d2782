/*
 * Closes the daily rewards dialog. Awake keeps the first DailyRewardsInterface whose type is
 * "DailyRewards", and a close click runs its close handler before CloseDialy.
 */
using System.Linq;
using com.lanlerex.dailyrewards;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiPanelReward : MonoBehaviour
{
    private DailyRewardsInterface _dailyRewardsInterface;

    private void Awake()
    {
        _dailyRewardsInterface = FindObjectsOfType<DailyRewardsInterface>().FirstOrDefault(x => x.DailyRewardsType == "DailyRewards");
    }

    public void OnClickClose()
    {
        _dailyRewardsInterface.OnCloseRewardsClick();
        _dailyRewardsInterface.CloseDialy();
    }

}
