/*
 * Drives the post-battle rewards screen from what RewardTracker recorded. It fills a regular
 * column of currency views and a premium column with doubled amounts, lays out one card per
 * grouped reward in a horizontal strip, and animates experience bars toward the new total. Start
 * builds the cards and level widgets through StartCalculation, then ShowRewards starts a coroutine
 * that fills the values and highlights one card per second. Update snaps the strip to the chosen
 * card unless the user drags, advances the sliders and raises levels, and plays queued messages
 * one at a time through the reach window. Closing or destroying the screen clears the tracker's
 * earned rewards and fires its onGetReward callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using I2.Loc;
using GameAnalyticsSDK;
using Facebook.Unity;
using CaltaTix.Legion.Shared;
using CaltaTix.Legion.UI;
using LT.Battle;
using ModernWarplanes;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using Tutorial;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;


public class MainMenuUiRewardCalculatorBehaviour : MonoBehaviour 
{   

	/// <summary>
	/// Filled, like the other [Dependency] fields, by ContainerHolder.Container.BuildUp in Awake;
	/// Start and later calls rely on that having run.
	/// </summary>
	[Dependency]
	RewardModule _rewardModule;

	private MainMenuUiPlayerPanelBehaviour _mainMenuUiPlayerPanelBehaviour;
    public MainMenuUiRewardItem _premiumIcon;

    [SerializeField]
    CanvasGroup _regularRewards;

    [SerializeField]
    CanvasGroup _premiumRewards;

    [SerializeField]
    GameObject _buyPremiumButton;

    [SerializeField]
    ScrollRect _scrollRect;

    /// <summary>
    /// Template card: StartCalculation clones it once per grouped reward and reads its
    /// LayoutElement preferred width for spacing.
    /// </summary>
    public MainMenuUiRewardItem _rewardItemReference;

    public RectTransform _scrollRectTransform;

    [Header("Expiriences Widget")]
    public Slider _expiriencesSlider;
    public Slider _expirincesEarnedSlider;
    public Text _earnedExpiriencesText;


    [Header("Current level widgets")]
    public List<MainMenuUiRewardLevelWidget> _LevelWidgets;
    public List<CurrencyUiView> _currencyViews;
    public List<CurrencyUiView> _currencyViewsPremium;
    /// <summary>
    /// Grouped rewards from PrepareData; entry i is shown by card i in _rewardMainMenuItems.
    /// </summary>
    List<RewardItem> _rewardItems = new List<RewardItem>();
    List<MainMenuUiRewardItem> _rewardMainMenuItems = new List<MainMenuUiRewardItem>();

    [Header("Item reach window")]
    public MainMenuUiRewardItemReachWindow _itemReachWindow;

    [Header("Sound")]
    public AudioClip _levelReacHSound;

    [Header("Messages")]
    public List<RewardMessage> _messages = new List<RewardMessage>();

    [Dependency]
    private IngameEventController _ingameEventController;

    [Dependency]
    private PremiumSubscription premiumSubscription;

    /// <summary>
    /// _lastExpiriences is the experience held before this reward and _earnedExpiriences what the
    /// battle added; their sum is the target the earned slider moves toward.
    /// </summary>
    int _lastExpiriences;
    int _earnedExpiriencesSmoothValue;
    int _earnedExpiriences;
    int TotalRewardedExpiriences { get { return _lastExpiriences + _earnedExpiriences; } }

    /// <summary>
    /// False while the rewards are being revealed, so Update keeps the card picked by the highlight
    /// coroutine. OnRewardShowCompleted sets it true, and from then on the card nearest the centre
    /// is chosen.
    /// </summary>
    bool _isCompleted = false;

    int _level;
	/// <summary>
	/// Assigning Level goes through UpdateLevelWidgets with isRealReached true. Each increment
	/// therefore plays the level sound and queues a "New level" message, which StartCalculation
	/// avoids by calling UpdateLevelWidgets directly.
	/// </summary>
	int Level  {
        get { return _level; }
        set { UpdateLevelWidgets(value, true); }
    }


    MainMenuUiState _uiState;

    /// <summary>
    /// Awake already caches this; the lazy lookup covers a MainMenuUiState that did not exist at
    /// that point.
    /// </summary>
    MainMenuUiState uiState {
        get {
            if (_uiState == null)
            {
                _uiState = GameObject.FindObjectOfType<MainMenuUiState>();
            }
            return _uiState;
        }
    }

    public RectTransform _panel;
    public RectTransform _center;
    /// <summary>
    /// Horizontal distance from each card to _center, refreshed every Update and indexed like
    /// _rewardMainMenuItems.
    /// </summary>
    float[] _distances;
    public bool dragging;
    /// <summary>
    /// Spacing between neighbouring cards in anchored units; the panel target for card n is n times
    /// minus this value.
    /// </summary>
    public int buttonDistance;
    /// <summary>
    /// Index of the card the strip centres on: set by the highlight coroutine while cards are
    /// revealed, then by nearest distance once _isCompleted.
    /// </summary>
    public int minButtonNum;
    MenuTutorial _menuTutorial;
    bool _isShowMessage;
    bool _levelEarned;
    int _totalExp;
    int _totalSoft;
    int _totalHard;
    public float AutoDragSpeed = 5f;


    private void Awake()
    {
        // Injects the [Dependency] fields; Start uses _ingameEventController and
        // premiumSubscription, so this has to come first.
        ContainerHolder.Container.BuildUp(this);

        _uiState = GameObject.FindObjectOfType<MainMenuUiState>();
        _mainMenuUiPlayerPanelBehaviour = GameObject.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>();

    }

    // Use this for initialization
    void Start() {


        // While an in-game event is active, event currency slots replace coin slots in both
        // columns; the RAD slots are shown only if RAD was earned.
        bool isEventActive = _ingameEventController.IsEventActive();
        UpdateEventRewardItems(_currencyViews, isEventActive);
        UpdateEventRewardItems(_currencyViewsPremium, isEventActive);

        UpdateRadeRewardWidget();

        StartCalculation();

        ShowRewards();
	}

    public void StartCalculation()
	{
        // The column that applies is fully opaque and the other is dimmed: a subscriber sees
        // premium at 1 and regular at 0.5.
        _regularRewards.alpha = premiumSubscription.IsActive ? 0.5f : 1.0f;
        _premiumRewards.alpha = premiumSubscription.IsActive ? 1.0f : 0.5f;

        if (_menuTutorial == null) 
		{
			_menuTutorial = GameObject.FindObjectOfType<MenuTutorial>();
		}
		// With no MenuTutorial in the scene this counts as not in tutorial, so the buy button is
		// hidden only for subscribers or during an unfinished tutorial.
		var isTutorial = (_menuTutorial != null && !_menuTutorial.isTutorialFinished);
		_buyPremiumButton.SetActive(!premiumSubscription.IsActive && !isTutorial);

        _isCompleted = false;

        // Duplicates are merged before cards are built, so each card stands for one name and
        // multiplier pair.
        _rewardItems = PrepareData(RewardTracker.instance.GetTrackedRewards());

        _lastExpiriences = RewardTracker.instance.GetLastExpiriences();
        // The level comes from the pre-reward experience and is set without isRealReached, so no
        // level-up sound or message is produced here.
        UpdateLevelWidgets(BB_PlayerInfo.instance.RecalculateLevel(_lastExpiriences));

        if (_rewardMainMenuItems != null)
        {
            _rewardMainMenuItems.Clear();
        }
        else
        {
            _rewardMainMenuItems = new List<MainMenuUiRewardItem>();
        }

        var itemWidth = _rewardItemReference.GetComponentSafe<LayoutElement>().preferredWidth;
        // Cards sit at x = n * (width + 85), where n is the count of cards placed so far; with a
        // 200-wide template the third card lands at 570.
        var padding = 85;
        foreach (RewardItem item in _rewardItems)
        {
            var newRewardItem = Instantiate(_rewardItemReference.gameObject, _scrollRectTransform.transform.position, _scrollRectTransform.transform.rotation);
            // worldPositionStays is false, so the clone takes the container's space and its
            // localPosition is set explicitly next.
            newRewardItem.transform.SetParent(_scrollRectTransform, false);
            newRewardItem.transform.localPosition = new Vector3((itemWidth * _rewardMainMenuItems.Count) + (padding * _rewardMainMenuItems.Count),
                                                                0, 0);
            newRewardItem.gameObject.SetActive(true);

            var mainItem = newRewardItem.GetComponentSafe<MainMenuUiRewardItem>();
            if (mainItem == null)
            {
                throw new NullReferenceException("item MainMenuUiRewardItem is null!");
            }

			mainItem.RewarItem = item;
			
            _rewardMainMenuItems.Add(mainItem);
        }

        // Update indexes _distances and _rewardMainMenuItems with the same i, so the sizes must
        // match.
        _distances = new float[_rewardMainMenuItems.Count];

        // With fewer than two cards, buttonDistance keeps its serialized value.
        if (_rewardMainMenuItems.Count > 1)
        {
            // calculate distance between two item menu
            buttonDistance = (int)Mathf.Abs(_rewardMainMenuItems[1].gameObject.GetComponentSafe<RectTransform>().anchoredPosition.x - _rewardMainMenuItems[0].gameObject.GetComponentSafe<RectTransform>().anchoredPosition.x);
        }
    }

    /// <summary>
    /// Merges rewards with equal GetName and GetRewardMultiplayer into the first one seen, keeping
    /// first-appearance order. IncermentCount is called on that kept object once per occurrence, so
    /// three equal inputs give one entry incremented three times. The returned entries are the
    /// input objects, so their counts change in place.
    /// </summary>
    public List<RewardItem> PrepareData(List<RewardItem> data)
    {
        List<RewardItem> filteredList = new List<RewardItem>();

        foreach (var item in data)
        {
            RewardItem similarItem = null;
            foreach (var filteredItem in filteredList)
            {
                if (item.GetName() == filteredItem.GetName() && item.GetRewardMultiplayer() == filteredItem.GetRewardMultiplayer())
                {
                    similarItem = filteredItem;
                }
            }

            if (similarItem != null)
            {
                similarItem.IncermentCount();
                continue;
            }

            filteredList.Add(item);
            item.IncermentCount();
        }

        return filteredList;
    }


    public void ShowRewards()
    {
        StartCoroutine(ShowRewardEnumerator());
    }

    /// <summary>
    /// After a one-second wait, regular views get the earned amounts and premium views twice those.
    /// EVENT views take _rewardModule.EventReward rather than tracker data. A view whose currency
    /// was not earned keeps its previous value.
    /// </summary>
    IEnumerator ShowRewardEnumerator()
    {
        yield return new WaitForSeconds(1.0f);
        
        // Устанавливаем значение каждому ассету для валюты без учета бонуса
		foreach (var currency in _currencyViews)
		{
			if (currency.Type == CurrencyType.EVENT)
			{
				currency.RealValue = _rewardModule.EventReward;
			}
			else
			{
				CurrencyCost earnedCostForCurrency = RewardTracker.instance.earnedCurrency.Find(x => x.Type == currency.Type);
				if (earnedCostForCurrency != null) 
				{
					currency.RealValue = earnedCostForCurrency.Cost;
				}
			}
		}

        foreach (var currency in _currencyViewsPremium)
        {
            if (currency.Type == CurrencyType.EVENT)
            {
                currency.RealValue = _rewardModule.EventReward * 2;
            }
            else
            {
                CurrencyCost earnedCostForCurrency = RewardTracker.instance.earnedCurrency.Find(x => x.Type == currency.Type);
                if (earnedCostForCurrency != null)
                {
                    currency.RealValue = earnedCostForCurrency.Cost * 2;
                }
            }
        }

		// Without an experience entry, _earnedExpiriences stays as it was (0 on a fresh screen),
		// so the bars show only the old progress.
		CurrencyCost expirienceCurrency = RewardTracker.instance.earnedCurrency.Find(x => x.Type == CurrencyType.EXPIRIENSE);
		if (expirienceCurrency != null)
		{
			_earnedExpiriences = expirienceCurrency.Cost;
		}
		

        // Cards light up one per second. After card k (0-based), minButtonNum becomes k+1 capped
        // at the last index, so the strip moves ahead to the next card: with 3 cards it goes 1, 2,
        // 2.
        if (_rewardMainMenuItems.Count > 0) {
            // effect to reward items
            int index = 0;
            foreach (var rewardMainMenuItem in _rewardMainMenuItems)
            {
                yield return new WaitForSeconds(1.0f);
                //wait time

                rewardMainMenuItem.Highlight();
                index++;

                //Set current selected item index for next coroutines
                minButtonNum = Mathf.Clamp(index, 0 , 
                 Mathf.Clamp(_rewardMainMenuItems.Count - 1, 0, _rewardMainMenuItems.Count -1 )); //_rewardMainMenuItems.Count - 1 - last index for _rewardMainMenuItems array
            }

            // Scrolls the list to its bottom once every card has been highlighted.
            _scrollRect.verticalNormalizedPosition = 0f;
        }
	}


    /// <summary>
    /// Hands the rewards back even when the screen is torn down without Close. The ad reward is
    /// reset only while the module still holds a positive soft or event reward.
    /// </summary>
    void OnDestroy()
    {
        OnRewardShowCompleted();
        if (_rewardModule.SoftReward > 0 || _rewardModule.EventReward > 0)
        {
            SharedLogicCommand.RewardModule.ResetAdReward();
        }
    }

    /// <summary>
    /// Callback from the reach window: the message shown is always the head of the queue, so
    /// dropping it and clearing the flag lets Update start the next one.
    /// </summary>
    public void OnMessageEnd()
    {
        var currentFirst = _messages.First();
        _messages.Remove(currentFirst);
        _isShowMessage = false;
    }

    void ClearData()
    {
        if (RewardTracker.instance != null)
        {
            RewardTracker.instance.ClearAllEarnedRewards();
        }
    }
    
	/// <summary>
	/// Shows the level on the first widget and the next level on the last. Both sliders are zeroed
	/// so they refill against the new level's range. With isRealReached it also queues the "New
	/// level" message, followed by unlock messages for that level.
	/// </summary>
	void UpdateLevelWidgets(int level, bool isRealReached = false)
    {
        _level = level;

        var firstLevel = _LevelWidgets.First();
        if (firstLevel != null)
        {
            firstLevel.SetLevel(Level);
        }

        var lastLevel = _LevelWidgets.Last();
        if (lastLevel != null)
        {
            lastLevel.SetLevel(BB_PlayerInfo.instance.GetNextLevel(Level));
        }

        _expirincesEarnedSlider.value = 0;
        _expiriencesSlider.value = 0;

        if (isRealReached)
        {
            if (_levelReacHSound != null)
            {
                BB_AudioSys.instance.Play(_levelReacHSound, Camera.main.transform, 1.0f, 1.0f, true);
            }
                
            _messages.Add(new RewardMessage(ScriptLocalization.Get("New level"), _level.ToString(), Utilities.GetRankIcon(_level)));
            WhatIsNewsOnThisLevel(_level);
        }
    }
	
	/// <summary>
	/// Collects loadout items whose LEVEL cost equals the given level, skipping any item that also
	/// has a positive COIN cost; for those the break leaves the item's cost loop at its first LEVEL
	/// entry. Each item found queues an "Unlocked Item" message behind the level message.
	/// </summary>
	void WhatIsNewsOnThisLevel(int level)
	{
		List<BB_Item> unlockedItems = new List<BB_Item>();
		foreach (var _item in BB_LodoutData.instance.Items)
		{
            CurrencyOffer currencyOffer = _item.GetComponentSafe<CurrencyOffer>();

			if (currencyOffer != null)
			{
				foreach (CurrencyCost _cost in currencyOffer.GetCosts())
				{
					if (_cost.Type == CurrencyType.LEVEL)
					{
                        CurrencyCost softCost = currencyOffer.GetCostByType(CurrencyType.COIN);
                        if (softCost != null && softCost.Cost > 0)
                        {
                            break;
                        }
                        else if (_cost.Cost == level)
						{
							unlockedItems.Add(_item.GetComponentSafe<BB_Item>());
						}
					}

				}
			}
		}
		
		foreach (var item in unlockedItems)
		{
			_messages.Add(new RewardMessage(ScriptLocalization.Get("Unlocked Item"), item.GetDisplayName(), item.GetIcon()));
		}
	}

	/// <summary>
	/// Clears the tracker's earned rewards before invoking onGetReward, then marks the screen
	/// complete so Update switches to nearest-card snapping.
	/// </summary>
	void  OnRewardShowCompleted()
    {
        ClearData();
        if (RewardTracker.instance != null && RewardTracker.instance.onGetReward != null)
        {
            RewardTracker.instance.onGetReward();
        }
        _isCompleted = true;
    }
    
    // Update is called once per frame
    void Update () {

        // Distances are measured in world x from each card to the _center marker.
        for (int i = 0; i < _rewardMainMenuItems.Count; i++)
        {
            _distances[i] = Mathf.Abs(_center.transform.position.x - _rewardMainMenuItems[i].transform.position.x);
        }

        if (_isCompleted)
        {
            // On a tie the highest index wins, because the loop overwrites minButtonNum on every
            // match.
            float minDistance = Mathf.Min(_distances);

            for (int i = 0; i < _rewardMainMenuItems.Count; i++)
            {
                //Get the min distance and make it active
                if (minDistance == _distances[i])
                {
                    minButtonNum = i;
                }
            }
        }
        //when dragging, stop automatic alignment
        if (!dragging)
        {
            //Move to the object with the min distance between
            LerpToItem(minButtonNum * -buttonDistance);
        }
        UpdateExpiriences();

        // The queued messages show one at a time: OnMessageEnd drops the one shown and lets the next one start.
        if (!_isShowMessage && _messages.Count > 0)
        {
            _isShowMessage = true;
            _itemReachWindow.StartMessage(_messages.First(), OnMessageEnd);
        }
    }

    void UpdateExpiriences()
    {

        // Moves at half the total per second, so counting up from 0 takes about two seconds.
        _earnedExpiriencesSmoothValue = (int)Mathf.MoveTowards(_earnedExpiriencesSmoothValue, TotalRewardedExpiriences, Time.deltaTime * TotalRewardedExpiriences * 0.5f);

        // Target is the share of the current level's range that the total covers. The step per
        // second is half that target, so filling from 0 takes about two seconds.
        float earnedSliderValue = GetSliderValueFromExpiriences(TotalRewardedExpiriences, Level);
        _expirincesEarnedSlider.value = Mathf.MoveTowards(_expirincesEarnedSlider.value, earnedSliderValue, Time.deltaTime * earnedSliderValue * 0.5f);

        // Raises the level only once the earned bar is full and player info confirms the total
        // goes past this level. Level++ goes through the setter, which resets both sliders to 0 so
        // the bar refills against the next range.
        if (_expirincesEarnedSlider.value >= 1.0f && BB_PlayerInfo.instance.IsMoreForThisLevel(Level, TotalRewardedExpiriences))
        {
            Level++;
            _levelEarned = true;
            GameStatistics.OnPlayerLevelUp(Level);
        }

        // After any level-up on this screen the old-progress bar stays at 0; otherwise it moves
        // toward the old experience's share at one unit per second.
        _expiriencesSlider.value = _levelEarned ? 0f : Mathf.MoveTowards(_expiriencesSlider.value, GetSliderValueFromExpiriences(_lastExpiriences, Level), Time.deltaTime);

        if (_earnedExpiriencesText.gameObject.activeInHierarchy)
        {
            _earnedExpiriencesText.text = "<color=white>" +  ScriptLocalization.Get("EARNED EXPERIENCES") +  "</color> " + _earnedExpiriences.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Fraction of the way from this level's threshold to the next. With thresholds 1000 and 1500,
    /// an experience of 1250 gives 0.5. The upper level index is capped by GetRankExpiriencesMax,
    /// and the result is not limited to 0..1 here.
    /// </summary>
    float GetSliderValueFromExpiriences(int expiriences, int level)
    {
        BB_PlayerInfo playerInfo = BB_PlayerInfo.instance;
        return 1.0f / (playerInfo.GetRankExpiriences(Mathf.Clamp(level + 1, level, playerInfo.GetRankExpiriencesMax())) - playerInfo.GetRankExpiriences(level)) * ((float)expiriences - (float)playerInfo.GetRankExpiriences(level));
    }


    void LerpToItem(int position)
	{
		// Each frame closes Time.deltaTime * AutoDragSpeed of the remaining gap (5 * 0.02 = 10% at
		// 50 fps), so the panel eases toward the target.
		float newX = Mathf.Lerp(_panel.anchoredPosition.x, position, Time.deltaTime * AutoDragSpeed);
		Vector2 newPosition = new Vector2(newX, _panel.anchoredPosition.y);
		
		_panel.anchoredPosition = newPosition;
	}

	/// <summary>
	/// While dragging is true, Update leaves the panel position to the user.
	/// </summary>
	public void StartDragging()
	{
		dragging = true;
	}

	public void StopDragging()
	{
		dragging = false;
	}

	/// <summary>
	/// Hands the rewards back before switching the UI to the main menu.
	/// </summary>
	public void Close()
    {
        OnRewardShowCompleted();
        uiState.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu);
    }

    /// <summary>
    /// Behaves exactly like Close.
    /// </summary>
    public void GetDoubleReward()
    {
        Close();
    }

    /// <summary>
    /// Closes first, then has MainMenuUiTransfer open the subscriptions tab (index 2).
    /// </summary>
    public void GotoPremiumMenu()
    {
        Close();
        MainMenuUiTransfer mainMenuUiTransfer = GameObject.FindObjectOfType<MainMenuUiTransfer>();
        mainMenuUiTransfer.OpenSubscriptions();
    }

    /// <summary>
    /// RC earned, doubled for subscribers, or 0 with no RC entry: 150 RC with a subscription gives
    /// 300.
    /// </summary>
    public int GetTotalCoinsAward()
    {
        CurrencyCost coinCurrency = RewardTracker.instance.earnedCurrency.Find(x => x.Type == CurrencyType.RC);
        int bonus = premiumSubscription.IsActive ? 2 : 1;
        return coinCurrency != null ? coinCurrency.Cost * bonus : 0;
    }

    /// <summary>
    /// Toggles each view's parent so the whole slot appears or hides; views of other currency types
    /// are left untouched.
    /// </summary>
    private void UpdateEventRewardItems(List<CurrencyUiView> items, bool isAnyEventActive)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Type == CurrencyType.EVENT)
            {
                items[i].transform.parent.gameObject.SetActive(isAnyEventActive);
            }
            else if (items[i].Type == CurrencyType.COIN)
            {
                items[i].transform.parent.gameObject.SetActive(!isAnyEventActive);
            }
        }
    }

    /// <summary>
    /// RAD slots appear only for a RAD entry with a positive amount; the null-conditional chain
    /// makes a missing tracker or list count as none.
    /// </summary>
    private void UpdateRadeRewardWidget()
    {
        var rad = RewardTracker.instance?.earnedCurrency?.Find(x => x.Type == CurrencyType.RAD && x.Cost > 0);
        var isActive = rad != null;

        var view = _currencyViews.Find(x => x.Type == CurrencyType.RAD);
        if (view != null)
        {
            view.transform.parent.gameObject.SetActive(isActive);
        }

        var viewPremium = _currencyViewsPremium.Find(x => x.Type == CurrencyType.RAD);
        if (viewPremium != null)
        {
            viewPremium.transform.parent.gameObject.SetActive(isActive);
        }
    }
}
