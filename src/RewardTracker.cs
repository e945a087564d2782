/*
 * Collects the rewards earned in play and totals the currency they grant. On each scene load,
 * SetRewardState picks the online or offline reward definitions for that scene.
 * AddRewardFromSL_ByID asks the shared logic reward module for a reward by name, converts it, and
 * labels it with the killed plane's name. It then stores the reward and adds the reward's scaled
 * currency to earnedCurrency. A battle scene also records the experience value at load as a
 * baseline, and ClearAllEarnedRewards resets the list, the totals and that baseline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ModernWarplanes;
using ModernWarplanes.Definitions;

using UnityEngine;
using UnityEngine.SceneManagement;

using UnityDI;

using DraviBex.SharedLogicClient;
using DraviBex.SharedLogic.Modules;

using TDTK;

 
    public class RewardTracker : MonoBehaviour
    {
        public static RewardTracker instance;

        public const string REWARD_KILL = "Kill";

        public const string REWARD_LANDING = "Landing";


        [SerializeField]
        TrackerSTATE state;
        enum TrackerSTATE
        {
            ONLINE,
            OFFLINE
        }

        public static string OverrideRewardsFromResourcesPrefix = string.Empty;

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event Action<RewardItem> OnEarnReward = x => { };

        public Action onGetReward;

        List<RewardItem> _rewardReferenceList;

        [SerializeField]
        List<RewardItem> _earnedRewardList = new List<RewardItem>();

        /// <summary>
        /// Reward items for the current scene type, replaced by SetRewardState and searched by
        /// GetRewardByName.
        /// </summary>
        [SerializeField]
        List<RewardItem> rewardData = new List<RewardItem>();

        /// <summary>
        /// Monoytype with which gotten reward
        /// </summary>
        public List<CurrencyCost> earnedCurrency;

        /// <summary>
        /// Experience value captured when a battle scene loaded; it is zero after StopTracking.
        /// </summary>
        int _lastExpiriences;

        [SerializeField]
        List<string> onlineSceneNamesList = new List<string>();

        CurrencyBehaviour _currencyBehaviour;

        /// <summary>
        /// Prefers a CurrencyBehaviour on this object, falls back to a scene search, and caches
        /// whichever it finds.
        /// </summary>
        CurrencyBehaviour CurrencyBehaviour
        {
            get
            {
                if (_currencyBehaviour == null)                
                    _currencyBehaviour = gameObject.GetComponentSafe<CurrencyBehaviour>();

                if (_currencyBehaviour == null)
                    _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();

                return _currencyBehaviour;
            }
        }

        [Dependency]
        RewardConverter rewardConverter;
        [Dependency]
        PremiumSubscription premiumSubscription;

        void Awake()
        {
            ContainerHolder.Container.BuildUp(this);
            instance = this;

            earnedCurrency = new List<CurrencyCost>();
            // Only these five types accumulate; EarnReward ignores amounts of any type missing
            // from this list.
            earnedCurrency.Add(new CurrencyCost { Type = CurrencyType.Money, Cost = 0 });
            earnedCurrency.Add(new CurrencyCost { Type = CurrencyType.Golden, Cost = 0 });
            earnedCurrency.Add(new CurrencyCost { Type = CurrencyType.Experience, Cost = 0 });
            earnedCurrency.Add(new CurrencyCost { Type = CurrencyType.Event, Cost = 0 });
            earnedCurrency.Add(new CurrencyCost { Type = CurrencyType.RaidEvent, Cost = 0 });
        }

        void Start()
        {
            SceneManager.sceneLoaded += SetRewardState;
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= SetRewardState;
        }

        /// <summary>
        /// Unity calls this after a level loads, alongside the sceneLoaded handler registered in
        /// Start.
        /// </summary>
        void OnLevelWasLoaded(int level)
        {
            if (Utilities.IsBattleScene())
                StartTracking();
        }

        void StartTracking()
        {
            Currency currency = null;

            // Without a CurrencyBehaviour, tracking cannot start and the method throws.
            if (CurrencyBehaviour != null)
                currency = CurrencyBehaviour.GetCurency(CurrencyType.Experience);
            else
                throw new NullReferenceException("Cant start currency tracking");

            _lastExpiriences = currency.Value;
        }

        public int GetLastExpiriences()
        {
            return _lastExpiriences;
        }

        public void StopTracking()
        {
            _lastExpiriences = 0;
        }

        /// <summary>
        /// Returns the first match by name among the current scene's rewards, or null.
        /// </summary>
        public RewardItem GetRewardByName(string id)
        {
            foreach (RewardItem reward in rewardData)
            {
                if (reward.GetName() == id)
                {
                    return reward;
                }
            }

            return null;
        }

        public RewardItem AddRewardFromSL_ByID(
            string rewardName = REWARD_KILL,
            string killedPlaneDbIdx = null,
            bool isOnline = false
        )
        {
            if (Utils.IsNullOrEmpty(rewardName))
            {
                Debug.LogError(string.Format("{0} {1} REWARD ID IS EMPTY! UNABLE TO ADD!", gameObject.name, rewardName));

                return null;
            }

            // Online rewards are keyed per killed plane; for example, "Kill" with id "abc" becomes
            // "Kill_abc", and a null id gives "Kill_".
            if (isOnline)
            {
                rewardName += "_" + killedPlaneDbIdx;
            }

            RewardItemInfo info = SharedLogicCommand.RewardModule.GiveRewardByID(rewardName);

            // An unknown reward returns null, and nothing is stored or counted.
            if (info == null)
            {
                return null;
            }

            RewardItem reward = rewardConverter.ConvertInfoRewardToItem(info);

            SetKilledNameInRewardItem(reward, killedPlaneDbIdx);

            // The reward is stored before listeners and the currency totals see it.
            _earnedRewardList.Add(reward);

            EarnReward(reward);

            return reward;
        }

        void SetKilledNameInRewardItem(RewardItem rewardItem, string killedName)
        {
            if (rewardItem == null)
            {
                Debug.LogError("UNABLE TO ADD KILLED_NAME IN REWARD ITEM, BECOUSE IS NULL!");

                return;
            }

            // The killed id is replaced by the display name of the matching loadout item when one
            // exists, otherwise the raw id is kept, and the name becomes "Killed " plus that text.
            if (!string.IsNullOrEmpty(killedName))
            {
                string slName = killedName;
                BB_Item bbItem = null;

                for (int i = 0; i < BB_LodoutData.instance.Items.Length; i++)
                {
                    if (BB_LodoutData.instance.Items[i] == null)
                        continue;

                    bbItem = BB_LodoutData.instance.Items[i].GetComponentSafe<BB_Item>();

                    if (bbItem != null)
                        if (bbItem.itemId == killedName)
                        {
                            slName = bbItem.GetDisplayName();

                            break;
                        }
                }

                if (!string.IsNullOrEmpty(slName))
                    rewardItem._name = "Killed " + slName;
            }
        }

        void EarnReward(RewardItem reward)
        {
            if (reward == null)
                return;

            OnEarnReward(reward);

            foreach (var rewardItem in reward._EarningMoney)
            {
                var earningMoney = earnedCurrency.Find(x => x.Type == rewardItem.Type);

                // Each amount is scaled by the reward's multiplier and rounded, with halves going
                // to even; for example, 10 at 1.5 adds 15 and 3 at 1.5 adds 4.
                if (earningMoney != null)
                    earningMoney.Cost = earningMoney.Cost + Mathf.RoundToInt(rewardItem.Cost * reward.GetRewardMultiplayer());
            }
        }

        public void ClearAllEarnedRewards()
        {
            _earnedRewardList.Clear();

            foreach (var currency in earnedCurrency)
                currency.Cost = 0;

            StopTracking();
        }

        public List<RewardItem> GetTrackedRewards()
        {
            // Returns the live list, so callers see later additions, and ClearAllEarnedRewards
            // empties it for them too.
            return _earnedRewardList;
        }

        public bool AnyRewardsRecived()
        {
            return _earnedRewardList != null && _earnedRewardList.Count > 0;
        }

        public void SetRewardState(Scene scene, LoadSceneMode sceneMode)
        {
            string currentLevelName = scene.name;

            // Scene names containing "enviroment" leave the current reward data and state
            // unchanged.
            if (currentLevelName.Contains("enviroment"))
                return;

            var definitionsContainer = DefinitionsContainer.instance;

            // MODERN WARPLANES ONLINE/OFFLINE
            var rewardedkills = definitionsContainer.data.RewardItemInfos.Where(r => r.isForOnline).ToList();
            var rewardedkillsOffline = definitionsContainer.data.RewardItemInfos.Where(r => r.isForOnline == false).ToList();

            // Scenes named in onlineSceneNamesList use the online definitions; every other scene
            // uses the offline ones.
            if (onlineSceneNamesList.Contains(currentLevelName))
            {
                rewardData = rewardedkills.ConvertAll(r => rewardConverter.ConvertInfoRewardToItem(r));
                state = TrackerSTATE.ONLINE;
            }
            else
            {
                rewardData = rewardedkillsOffline.ConvertAll(r => rewardConverter.ConvertInfoRewardToItem(r));
                state = TrackerSTATE.OFFLINE;
            }
        }
    }
