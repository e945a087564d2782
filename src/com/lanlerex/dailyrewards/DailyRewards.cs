/*
 * Tracks one kind of daily reward, selected by DailyRewardType, on top of a shared-logic composite
 * rewards module injected by the DI container. Awake injects dependencies, refreshes the current
 * day and registers one persistent instance per reward type, destroying duplicates. ClaimPrize
 * raises onClaimPrize, sends the claim command and refreshes the day. When no reward remains, it
 * raises onPrizeAlreadyClaimed, then checks again. CheckRewards seeds a local clock from shared
 * time on first use, and Update advances that clock in whole seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.DraviBex;
using I2.Loc;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogic.Reward;
using DraviBex.SharedLogicClient;
using DraviBex.Utils;
using DraviBex.Win10;
using UnityDI;
using DraviBex.ServerClientUtils;

namespace com.lanlerex.dailyrewards
{
    public class DailyRewards : MonoBehaviour
    {
        private MainMenuUiMessageBox _messageBox;
        private const string FMT = "O";

        [SerializeField] private string LAST_REWARD_TIME = "LastRewardTime";
        [SerializeField] private string LAST_REWARD = "LastReward";
        public string DailyRewardType = "DailyRewards";
        public List<DailyRewardsReference> rewards;
        public AudioClip GetRewardAudio;

        public DateTime timer;

        private DraviBex.ServerClientUtils.SharedTime _sharedTime;
        [Dependency] private WarplanesCompositeDailyRewardsModule _compositeDailyRewardsModule;

        public DateTime LastRewardTime
        {
            get
            {
                // The stored claim time is passed to the DateTime constructor as a tick count.
                return new DateTime(_compositeDailyRewardsModule.Modules[DailyRewardType].LastClaimedTime);
            }
        }

        public int LastReward
        {
            get { return _compositeDailyRewardsModule.Modules[DailyRewardType].LastClaimedDay; }
        }

        public int CurrentDay { get; private set; }

        [HideInInspector]
        public int availableReward;
        [HideInInspector]
        public int lastReward;

        public delegate void OnClaimPrize(int day);
        public delegate void OnPrizeAlreadyClaimed(int day);

        public OnClaimPrize onClaimPrize;

        public OnPrizeAlreadyClaimed onPrizeAlreadyClaimed;

        /// <summary>
        /// This static map holds one instance per reward type across scenes; the first instance to
        /// run Awake for a type wins.
        /// </summary>
        public static Dictionary<string, DailyRewards> DailyRewardsInstances = new Dictionary<string, DailyRewards>();

        private float t = 0;

        private bool isInitialized = false;
        [SerializeField]
        private bool DebugMode = false;

        protected virtual void Awake()
        {
            ContainerHolder.Container.BuildUp(this);

            CurrentDay = SharedLogicCommand.WarplanesCompositeDailyRewardsModule.Refresh(DailyRewardType);

            _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
            _sharedTime = ContainerHolder.Container.Resolve<SharedTime>();
            DontDestroyOnLoad(gameObject);

            // Refresh has already run above, so a duplicate still refreshes the day before it
            // destroys itself.
            if (!DailyRewardsInstances.ContainsKey(DailyRewardType))
                DailyRewardsInstances[DailyRewardType] = this;
            else
                Destroy(gameObject);
        }

        void Update()
        {
            // Frame time accumulates here, and timer gains one second per full second while the
            // remainder is dropped; for example, frames of 0.6s and 0.6s give one tick and reset
            // t, losing 0.2s.
            t += Time.deltaTime;
            if (t >= 1f)
            {
                timer = timer.AddSeconds(1);
                t = 0f;
            }
        }

        private void Initialize()
        {
            timer = _sharedTime.Now;
            isInitialized = true;
        }

        public void CheckRewards()
        {
            // With no internet an error box is shown, but the check still continues below.
            if (!Utilities.IsinternetEnabled())
            {
                _messageBox.ShowMessageBox(
                    ScriptLocalization.Get("Error"),
                    ScriptLocalization.Get("DialyErrorServer"),
                    MainMenuUiMessageBoxType.Message);
            }
            CheckRewardsRoute();
        }

        private void CheckRewardsRoute()
        {
            if (!isInitialized)
            {
                Initialize();
            }

            // availableReward just mirrors CurrentDay from the latest Refresh.
            availableReward = CurrentDay;
        }

        public bool AnyRewarIsAwailable()
        {
            // This is true while the refreshed day is at least the last claimed day; for example,
            // CurrentDay 3 with LastClaimedDay 2 gives true.
            return CurrentDay >= _compositeDailyRewardsModule.Modules[DailyRewardType].LastClaimedDay;
        }

        public void ClaimPrize()
        {
            if (!Utilities.IsinternetEnabled())
            {
                _messageBox.ShowMessageBox(
                    ScriptLocalization.Get("Error"),
                    ScriptLocalization.Get("DialyErrorServer"),
                    MainMenuUiMessageBoxType.Message);
                return;
            }
            // The day is captured before the claim so both callbacks report the claimed day, not
            // the refreshed one. Both delegates are invoked without null checks, so they must be
            // assigned first.
            var lastDay = CurrentDay;
            onClaimPrize(lastDay);

            SharedLogicCommand.WarplanesCompositeDailyRewardsModule.ClaimRewards(DailyRewardType, false);

            CurrentDay = SharedLogicCommand.WarplanesCompositeDailyRewardsModule.Refresh(DailyRewardType);

            if (!AnyRewarIsAwailable())
            {
                onPrizeAlreadyClaimed(lastDay);
            }

            // Running the check again lets availableReward pick up the refreshed day.
            CheckRewards();        
        }


        public void ResetDailiy()
        {
            // Resetting goes through DailyRewardModule rather than the composite module used
            // everywhere else in this class.
            SharedLogicCommand.DailyRewardModule.ResetRewards();
        }
    }
}
