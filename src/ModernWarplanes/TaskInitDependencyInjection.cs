/*
 * A startup task that fills the shared UnityDI container and then reports completion. Services are
 * registered either as Unity singletons or as RegisterCustom factories that run on each resolve.
 * Several abstractions, such as Config, ILocalization, ITimeProvider, IGameDefinitions and
 * IPlayerIdProvider, are mapped onto another registration this way. Every shared-logic module
 * factory reaches through ISharedLogic to the CommandProcessor, so those modules depend on the
 * processor's shared logic at resolve time, not at registration. The command event handler,
 * storage and request queue are cached in static fields, so each factory builds its object once
 * per process and reuses it.
 */
using DraviBex.QualitySwitcher;
using DraviBex.Localization;
using DraviBex.SaveSystem.MaintenanceLib;
using DraviBex.ServerClientUtils;
using DraviBex.TaskQueueLib;
using DraviBex.UI;
using DraviBex.Utils;
using DraviBex.PremiumShop;
using SharedLogicBase.Sources;
using UnityDI;
using UnityEngine;
using DraviBex.ClientConfig;
using DraviBex.SharedLogicClient;
using DraviBex.SaveSystem;
using DraviBex.ServerShared;
using DraviBex.SaveSystem.SQLiteStorage;
using ModernWarplanes.Definitions;

namespace ModernWarplanes
{
    public class TaskInitDependencyInjection : Task
    {
        /// <summary>
        /// As a public static delegate, this can be reassigned before Run invokes it. By default it
        /// registers DefinitionsContainer as a MonoBehaviour singleton.
        /// </summary>
        public static System.Action RegisterDefinitionsContainer = () => UnityDI.ContainerHolder.Container.RegisterUnityMonoBehaviourSingleton<DefinitionsContainer>();

        /// <summary>
        /// These caches are static, so they outlive the task instance and are shared by every
        /// resolve and every run of Run.
        /// </summary>
        static CommandProcessorEventHandler _commandProcessorEventHandler;
        static RequestQueue _requestQueue = null;
        static IStorage _storage = null;

        public override void Run()
        {
            var container = ContainerHolder.Container;

            container.RegisterUnityScriptableObject<WarplanesConfig>();
            // A request for Config is answered by resolving WarplanesConfig, so both types come
            // from the same registration.
            container.RegisterCustom<Config>(() => { return container.Resolve<WarplanesConfig>(); });
            Purchaser.ProcessingPaymentPrefab = "PaymentProcessing";
            container.RegisterUnitySingleton<Purchaser>();
            container.RegisterUnitySingleton<PurchaserSettings>();
            container.RegisterUnitySingleton<ModernWarplanesLocalization>();
            container.RegisterCustom<ILocalization>(() => { return container.Resolve<ModernWarplanesLocalization>(); });

            // The shared logic is the one over the player's profile that the command processor runs commands on.
            container.RegisterCustom<DraviBex.SharedLogicBase.ISharedLogic>(() => { return container.Resolve<CommandProcessor>().SharedLogic; });

            // Each module factory resolves ISharedLogic again and asks it for the module. The
            // result is whatever GetModule returns at that moment, with no caching here.
            container.RegisterCustom<DraviBex.SharedLogic.Modules.PlayerPrefsModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.PlayerPrefsModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.PropertyModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.PropertyModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.MoneyModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.MoneyModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.WarplanesPremiumShop>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.WarplanesPremiumShop>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.RewardModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.RewardModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.UpgradesModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.UpgradesModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.PlayerIdentityModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.PlayerIdentityModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.SubscribePremiumModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.SubscribePremiumModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.WarplanesDailyRewardsModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.WarplanesDailyRewardsModule>();
            });
            container.RegisterCustom<DraviBex.SharedLogic.Modules.WarplanesCompositeDailyRewardsModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.WarplanesCompositeDailyRewardsModule>();
            });           

            container.RegisterCustom<DraviBex.SharedLogic.Modules.HQRaidModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.HQRaidModule>();
            });

            container.RegisterCustom<DraviBex.SharedLogic.Modules.HQRaidTicketModule>(() =>
            {
                return container.Resolve<DraviBex.SharedLogicBase.ISharedLogic>().GetModule<DraviBex.SharedLogic.Modules.HQRaidTicketModule>();
            });

            container.RegisterUnitySingleton<UpdateProvider>();

            container.RegisterUnitySingleton<Gui>();
            container.RegisterUnitySingleton<QualitySettingsManager>();
            container.RegisterUnitySingleton<DraviBex.ServerClientUtils.SharedTime>();
            container.RegisterCustom<ITimeProvider>(() => { return container.Resolve<DraviBex.ServerClientUtils.SharedTime>(); });
            container.RegisterUnitySingleton<IngameEventController>();
            container.RegisterUnitySingleton<SpritesDatabase>();
            container.RegisterUnitySingleton<RewardConverter>();
            container.RegisterUnitySingleton<PremiumSubscription>();

            // Lazily builds the handler on first resolve and returns that same instance
            // afterwards.
            container.RegisterCustom<CommandProcessorEventHandler>(() =>
            {
                if (_commandProcessorEventHandler == null)
                {
                    _commandProcessorEventHandler = new CommandProcessorEventHandler();
                }
                return _commandProcessorEventHandler;
            });

            RegisterDefinitionsContainer();            
            // Both Definitions and IGameDefinitions return the data field of the resolved
            // DefinitionsContainer, so they share whatever object it holds at resolve time.
            container.RegisterCustom<DraviBex.SharedLogic.Definitions>(() => { return container.Resolve<DefinitionsContainer>().data; });
            container.RegisterCustom<IGameDefinitions>(() => { return container.Resolve<DefinitionsContainer>().data; });           
                       
            container.RegisterUnitySingleton<CommandProcessor>();

            // Storage is created on first resolve only. In the editor, a salt taken from the CRC32
            // of Application.dataPath is passed, so different project folders get different salts;
            // builds use the default storage. The instance is then handed to a DisposableHandler
            // on a GameObject kept across scene loads.
            container.RegisterCustom<IStorage>(() =>
            {
                if (_storage == null)
                {   
                    if (Application.isEditor)
                    {
                        string salt = Crc32.Compute(Application.dataPath).ToString();
                        _storage = Storage.MakeDefaultStorage(salt);
                    }
                    else
                    {
                        _storage = Storage.MakeDefaultStorage();
                    }                    
                    var gameObject = new GameObject("IStorage");
                    GameObject.DontDestroyOnLoad(gameObject);
                    var disposable = gameObject.AddComponent<DisposableHandler>();
                    disposable.Content = _storage;
                }
                return _storage;
            });
            container.RegisterUnitySingleton<SharedTime>();
            container.RegisterUnitySingleton<NetworkState>();

            ContainerHolder.Container.RegisterCustom<RequestQueue>(() =>
            {
                // BuildUp injects the new queue's own dependencies before it is first returned,
                // and later resolves reuse the cached queue.
                if (_requestQueue == null)
                {
                    _requestQueue = new RequestQueue();
                    ContainerHolder.Container.BuildUp(_requestQueue);
                }
                return _requestQueue;
            });
            // IPlayerIdProvider resolves to the same cached RequestQueue.
            container.RegisterCustom<IPlayerIdProvider>(() => { return container.Resolve<RequestQueue>(); });          

            // Completion is signalled only after every registration above is in place.
            OnComplete(this);
        }
    }        
}
