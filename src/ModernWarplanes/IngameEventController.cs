/*
 * Controls a timed in-game event and its special store. Start fills the [Dependency] fields from
 * the shared container and compares the serialized event id with the one last stored, resetting
 * event currency when a newer event begins. IsEventActive checks the config switch and the shared
 * clock against the start and end timestamps, and TryShowEvent uses it to decide whether to open
 * the store. ShowStore builds the store view and its controller once and reuses them afterwards.
 */
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogicClient;
using DraviBex.UI;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityDI;
using DraviBex;
using DraviBex.Utils;
using System;
using SharedLogic;
using Tutorial;
using SpecialStore;

namespace ModernWarplanes
{
    public class IngameEventController : MonoBehaviour
    {
        public const string EVENT_ITEM = @"Inventory.Event.";

        /// <summary>
        /// Static, so when set it blocks TryShowEvent for every instance.
        /// </summary>
        public static bool Deactivated = false;


        [Space]
        [SerializeField]
        private EventSpecialStoreView _storePrefab;

        /// <summary>
        ///  Increase event id when starting next event
        /// </summary>
        [Header("Increase event id when starting next event")]
        [SerializeField]
        private int _eventId;

        [Space]
        [SerializeField]
        private long _eventStartTimestamp;

        [SerializeField]
        private long _eventEndTimestamp;

        [Space]
        [SerializeField]
        private string _eventCaptionKey;
        
        [SerializeField]
        private string _eventCaptionShortKey;

        [SerializeField]
        private string _eventDescriptionKey;

        [SerializeField]
        private Sprite _eventShopIcon;

        [Space]
        public List<SpecialStoreItem> storeItems;
        public List<SpecialStoreProduct> storeProducts;

        [Dependency]
        private Gui _gui;

        [Dependency]
        private WarplanesConfig _config;

        [Dependency]
        private SharedTime _sharedTime;

        private EventSpecialStoreView _store;
        private EventSpecialStore _storeController;
        /// <summary>
        /// Static, so the startup window shows at most once per run of the application, even if
        /// this component is created again.
        /// </summary>
        private static bool _wasEventWindowShownOnStartUp;
        private MenuTutorial _menuTutorial;

        public string eventCaptionKey { get { return _eventCaptionKey; } }

        public string eventCaptionShortKey { get { return _eventCaptionShortKey; } }

        public string eventDescriptionKey { get { return _eventDescriptionKey; } }

        public Sprite eventShopIcon { get { return _eventShopIcon; } }

        private void Start()
        {
            // Must come before IsEventActive or TimeTillEventEnd is used, since both read injected
            // fields.
            ContainerHolder.Container.BuildUp(this);

            CheckIfNewEventStarted();
        }

        public TimeSpan TimeTillEventEnd()
        {
            if (_sharedTime == null)
            {
                // Without a clock the result is TimeSpan.MinValue; after the end time the result
                // is negative.
                return TimeSpan.MinValue;
            }

            var currentTime = _sharedTime.Now;
            var timeOfEnd = ServerTiming.FromUnixTime(_eventEndTimestamp);

            return timeOfEnd - currentTime;
        }

        public bool IsEventActive()
        {
            if (_config.ForceDisableIngameEvent)
            {
                return false;
            }

            if (_sharedTime == null)
            {
                return false;
            }

            var currentTime = _sharedTime.Now;
            var timestamp = currentTime.TotalSeconds();

            // Both bounds are exclusive: with start 1000 and end 2000, a time of 1000 or 2000 is
            // inactive and 1500 is active.
            return timestamp > _eventStartTimestamp && timestamp < _eventEndTimestamp;
        }

        /// <summary>
        /// Try to show ingame shop event but do checks working only for startup
        /// </summary>
        /// <param name="isOnStartup">Call it on startup or not.</param>
        public void TryShowEvent(bool isOnStartup)
        {
            if (Deactivated || !IsEventActive())
            {
                return;
            }

            if (isOnStartup)
            {
                // On startup the store opens only the first time and only once the menu tutorial
                // has finished; other calls skip both checks.
                if (_wasEventWindowShownOnStartUp || !WasMenuTutorialFinished())
                {
                    return;
                }

                _wasEventWindowShownOnStartUp = true;
            }

            ShowStore();
        }

        private bool WasMenuTutorialFinished()
        {
            if (_menuTutorial == null)
            {
                _menuTutorial = FindObjectOfType<MenuTutorial>();
            }

            if (_menuTutorial == null)
            {
                // With no tutorial in the scene it counts as unfinished, so the startup window
                // stays closed.
                return false;
            }

            return _menuTutorial.isTutorialFinished;
        }
        
        
        

        private void ShowStore()
        {
            if (_storeController == null)
            {
                _storeController = new EventSpecialStore();
            }

            // The view is created and set up only while none exists; later calls reuse it and only
            // call Show again.
            if (_store == null)
            {
                _store = Instantiate(_storePrefab);
                _storeController.Setup(_store, CurrencyBehaviour.instance);
                _storeController.Initialize();
            }

            _storeController.Show();
        }
        
        private void CheckIfNewEventStarted()
        {
            var latestEventId = PlayerPrefsProxy.GetInt("LatestEventId", 0);
            if (_eventId > latestEventId)
            {
                SharedLogicCommand.MoneyModule.ResetEventCurrency();
            }

            // The stored id is always overwritten: stored 3 with _eventId 4 resets currency and
            // stores 4, while _eventId 2 resets nothing and stores 2.
            PlayerPrefsProxy.SetInt("LatestEventId", _eventId);
        }
    }
}
