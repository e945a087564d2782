/*
 * Fills a scroll list with achievements and shows the selected one's details and currency rewards.
 * Awake injects dependencies and finds the currency and achievement systems; Start rebuilds the
 * list and selects its first entry. A selection flows from the base class's OnScrollViewChangeItem
 * into SelectedItem, whose setter redraws the name, icon, status and reward texts.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityDI;
using DraviBex.SharedLogic;

public class MainMenuUiPlayerInfoAchievementPanelBehaviour : MainMenuUiScrollViewBehaviour
{
    [Dependency]
    Definitions _definitions;

    CurrencyBehaviour _currencyBehaviour;

    AchievementSystem _achievementSystem;

    public Text AchievementName;
    public Text AchievementStatus;

    public Image Icon;

    public Image SoftIcon;
    public Image HardIcon;
    
    public Text RewardSoft;
    public Text RewardHard;

    private AchievementUiItem _selectedItem;

    public AchievementUiItem SelectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            _selectedItem = value;
            OnSelectedItem(_selectedItem);
        }
    }

    protected override void Awake()
    {
        // Fills the [Dependency] field before anything else, so _definitions is ready for reward
        // lookups.
        ContainerHolder.Container.BuildUp(this);
        base.Awake();
        _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
        _achievementSystem = FindObjectOfType<AchievementSystem>();
    }

	void Start ()
    {
        GenerateScrollView();
        SelectFirstScrollViewIteIfEmpty();
    }

    public override void GenerateScrollView()
    {
        base.GenerateScrollView();

        var dict = _achievementSystem.GetAchievementDictionary();

        // Each non-null achievement gets a clone of the hidden template under the content rect;
        // the base call has already destroyed the earlier clones.
        foreach (var item in dict.Values)
        {
            if (item == null)
                continue;

            var go = Instantiate(_scrollViewItem.gameObject, transform.position, transform.rotation);
            var achievementItem = go.GetComponentSafe<AchievementUiItem>();
            achievementItem.Referense = item;
            // Passing false keeps the template's local layout instead of its world position.
            go.transform.SetParent(_ContentTransform, false);
            // The template was hidden in the base Awake, so clones start inactive and must be
            // enabled.
            go.gameObject.SetActive(true);
            Debug.Log("Load achievement :" + item.name);
            _scrollViewItems.Add(go.GetComponentSafe<MainMenuUiScrollViewItem>());
        }

    }
    protected override void OnScrollViewChangeItem(MainMenuUiScrollViewItem selectedItem)
    {
        base.OnScrollViewChangeItem(selectedItem);
        // The base call marks the item selected, OnSelected then lets the item react, and the
        // SelectedItem setter redraws the panel.
        var achievementUiItem = selectedItem.GetComponentSafe<AchievementUiItem>();
        achievementUiItem.OnSelected();
        SelectedItem = achievementUiItem;
    }

    void OnSelectedItem(AchievementUiItem item)
    {
        string status = string.Empty;
        bool unlocked = item.Referense.Unlocked;

        if (unlocked)
        {
            status = "<color=green>" + ScriptLocalization.Get("Completed") + "</color>";
        }
        else
        {
            // Procent is a fraction truncated to a whole percent: 0.456 gives 45%.
            status = item.Referense.GetLocalizedDescription() + " (" + ScriptLocalization.Get("Completed on")+
                " <color=white>" + (int)(item.Referense.Procent * 100f) +"%</color>)";
        }

        Icon.sprite = item.Referense._icon;
        AchievementName.text = item.Referense.GetLocalizedName();
        AchievementStatus.text = status;

        // Rewards are matched by achievement id, and only the first soft and first hard reward are
        // used; an amount is null when no reward of that currency exists.
        var rewards = _definitions.AchievementRewardDefs.Where(x => x.Tag == item.Referense._id).ToList();
      
        var originalRewardSoft = rewards.FirstOrDefault(x => x.Type == CurrencyType.Soft)?.Amount;
        var originalRewardHard = rewards.FirstOrDefault(x => x.Type == CurrencyType.Hard)?.Amount;

        // Text and icon share the colour defined for each currency.
        var colorHard = _currencyBehaviour.GetCurency(CurrencyType.Hard).Color;

        RewardHard.text = originalRewardHard.ToString();
        RewardHard.color = colorHard;
        HardIcon.color = colorHard;

        var colorSoft = _currencyBehaviour.GetCurency(CurrencyType.Soft).Color;

        RewardSoft.text = originalRewardSoft.ToString();
        RewardSoft.color = colorSoft;
        SoftIcon.color = colorSoft;
    }

    protected override void SelectMarkUsedItem()
    {
        base.SelectMarkUsedItem();
    }
}
