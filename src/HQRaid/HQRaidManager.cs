using System;
using System.Linq;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using I2.Loc;
using SpecialStore;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

namespace HQRaid
{
    /// <summary>
    /// The HQ raid in the menu: the raid's state that its tile shows (locked below the required level, a new raid, a
    /// raid in progress, a reward to take), the tickets and the time until the next one, playing for a ticket, and the
    /// raid's store (HQRaidData's store).
    /// </summary>
    public class HQRaidManager : MonoBehaviour
    {
        public enum RaidState
        {
            unknown,
            lowLevel,
            tutorial,
            newBattle,
            progressBattle,
            reward
        }

        [SerializeField] private EventSpecialStoreView _storePrefab;
        [SerializeField] private Text _ticketsText;

        [Dependency] private HQRaidModule _raidModule;
        [Dependency] private HQRaidTicketModule _ticketModule;
        [Dependency] private ITimeProvider _time;
        [Dependency] private MoneyModule _money;
        [Dependency] private PropertyModule _properties;
        [Dependency] private Definitions _definitions;

        private EventSpecialStoreView _store;

        /// <summary>
        /// Raised when raidState changes.
        /// </summary>
        public Action onRaidStateChanged;

        public RaidState raidState { get; private set; }

        /// <summary>
        /// The time until the next ticket comes back; null while every ticket is held.
        /// </summary>
        public TimeSpan? raidTime
        {
            get { return _ticketModule.GetTicketTime(_time.Now); }
        }

        void Awake()
        {
            ContainerHolder.Container.BuildUp(this);
        }

        void Update()
        {
            _ticketsText.text = string.Format(ScriptLocalization.Get("RaidTickets"), _ticketModule.GetTickets(_time.Now), _ticketModule.maxTickets);
            RaidState state = BB_PlayerInfo.instance.playerLevel < HQRaidData.instance.requiredLevel ? RaidState.lowLevel
                : _raidModule.hasReward ? RaidState.reward
                : _raidModule.hasVerifiedShortState ? RaidState.progressBattle : RaidState.newBattle;
            if (state != raidState)
            {
                raidState = state;
                onRaidStateChanged?.Invoke();
            }
        }

        /// <summary>
        /// A waiting reward is taken and shown; otherwise a ticket is spent and the raid launched, or, with none held,
        /// the player is told so.
        /// </summary>
        public void OnPlayPressed(Action launch)
        {
            var messageBox = FindObjectOfType<MainMenuUiMessageBox>();
            if (raidState == RaidState.lowLevel)
            {
                return;
            }
            if (raidState == RaidState.reward)
            {
                RaidReward reward = SharedLogicCommand.HQRaidModule.GiveReward();
                messageBox.ShowMessageBox(ScriptLocalization.Get("RaidWinMessage"),
                    string.Join(", ", reward.Rewards.Select(x => x.Amount + " " + x.Type)), MainMenuUiMessageBoxType.Message);
                return;
            }
            if (SharedLogicCommand.HQRaidTicketModule.UseTicket())
            {
                launch();
                return;
            }
            messageBox.ShowMessageBox(ScriptLocalization.Get("RaidNoTickets"), ScriptLocalization.Get("RaidNoTicketsDescription"), MainMenuUiMessageBoxType.Message);
        }

        /// <summary>
        /// The store's window is made on the first open and shown again on later ones, filled with the items (name and
        /// RaidEvent price, or Purchased) and the player's RaidEvent; a clicked item is bought through the raid's rules.
        /// </summary>
        public void ShowStore()
        {
            if (_store == null)
            {
                _store = Instantiate(_storePrefab);
                _store.onItemClicked = Buy;
            }

            Refresh();
            _store.gameObject.SetActive(true);
        }

        private void Refresh()
        {
            _store.ShowItems(HQRaidData.instance.store.storeItems, x => BB_LodoutData.instance.GetItemById(x.itemId).GetComponent<BB_Item>().GetDisplayName() + " "
                + (_properties.HaveProperty(x.itemId) ? ScriptLocalization.Get("Purchased")
                    : _definitions.itemsData.Find(i => i.Id == x.itemId).Costs.Find(c => c.Type == CurrencyType.RaidEvent).Cost.ToString()));
            _store.ShowBalance(_money.GetBalance(CurrencyType.RaidEvent));
        }

        private void Buy(SpecialStoreItem item)
        {
            if (SharedLogicCommand.HQRaidModule.CanBuy(item.itemId))
            {
                SharedLogicCommand.HQRaidModule.BuyProduct(item.itemId);
            }
            Refresh();
        }
    }
}
