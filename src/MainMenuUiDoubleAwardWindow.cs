/*
 * Shows a rewarded video ad and, when the ad's callback runs, shows the coin award next to its
 * doubled value and asks the shared logic to give the double reward. Closing hides that panel and
 * closes the reward calculator.
 */
using System;
using DraviBex.SharedLogicClient;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiDoubleAwardWindow : MonoBehaviour
{
    private MainMenuUiRewardCalculatorBehaviour _menuUiRewardCalculatorBehaviour;
    public Button _doubleButton;
    public Image _doubleHighlight;
    public Text _doubleRewardCalculationText;
    public RectTransform _doubleRewardRectTransform;

    public void OnCallDoubleAward()
    {
        UnityAdsController.Instance.ShowAd(UnityAdsController.Placements.RewardedVideo, DoubleAward);
        // The button is turned off as soon as the ad is requested, so it can't request the award
        // again.
        _doubleButton.interactable = false;
    }
    
    private void DoubleAward()
    {
        try
        {
            if (_menuUiRewardCalculatorBehaviour == null)
            {
                // The calculator is looked up on the first award and then cached. OnClickClose
                // uses this cached reference, so it expects DoubleAward to have run first.
                _menuUiRewardCalculatorBehaviour = FindObjectOfType<MainMenuUiRewardCalculatorBehaviour>();
            }
            var award = _menuUiRewardCalculatorBehaviour.GetTotalCoinsAward();
            _doubleRewardRectTransform.gameObject.SetActive(true);
            // With an award of 50, this reads the localized "You got", then 50 x2 = 100 with the
            // 100 in yellow, then the localized "coins".
            _doubleRewardCalculationText.text = $"{I2.Loc.ScriptLocalization.Get("You got")} <size=30>{award}</size> x2 = <size=30><color=yellow>{award*2}</color></size> {I2.Loc.ScriptLocalization.Get("coins")}";
            SharedLogicCommand.RewardModule.GiveAdDoubleReward();
        }
        catch (Exception ex)
        {
            Debug.LogError($"DoubleAward() exception: {ex.Message} {ex.StackTrace}");
        }
    }
    
    public void OnClickClose()
    {
        _doubleRewardRectTransform.gameObject.SetActive(false);
        _menuUiRewardCalculatorBehaviour.Close();
    }
}
