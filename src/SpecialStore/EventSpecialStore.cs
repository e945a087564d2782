using DraviBex.SharedLogic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using DraviBex.UI;
using I2.Loc;
using ModernWarplanes;
using UnityDI;

namespace SpecialStore
{
    /// <summary>
    /// The in-game event's store: lists the event's items with their prices in the event currency, opens an item's
    /// details, and buys it through the shared logic (which takes the price only when the player has it all).
    /// </summary>
    public class EventSpecialStore
    {
        public const string DetailsPrefab = "IngameEventItemDetails";

        [Dependency]
        private IngameEventController _eventController;

        [Dependency]
        private Gui _gui;

        [Dependency]
        private Definitions _definitions;

        [Dependency]
        private PropertyModule _properties;

        private EventSpecialStoreView _view;
        private CurrencyBehaviour _currency;

        /// <summary>
        /// The currency is the player's wallet that the items are priced in.
        /// </summary>
        public void Setup(EventSpecialStoreView view, CurrencyBehaviour currency)
        {
            _view = view;
            _currency = currency;
        }

        public void Initialize()
        {
            ContainerHolder.Container.BuildUp(this);
            _view.onItemClicked = ShowDetails;
        }

        public void Show()
        {
            Refresh();
            _view.gameObject.SetActive(true);
        }

        private void Refresh()
        {
            _view.ShowBalance(_currency.GetCurency(CurrencyType.Event).Value);
            _view.ShowItems(_eventController.storeItems, x => Item(x).GetDisplayName() + " "
                + (_properties.HaveProperty(x.itemId) ? ScriptLocalization.Get("Purchased") : GetPrice(x).ToString()));
        }

        private void ShowDetails(SpecialStoreItem item)
        {
            var details = _gui.Show<IngameEventItemDetailsScreen>(DetailsPrefab, GuiScreenType.POPUP);
            details.SetUiData(Item(item).GetDisplayName(), Item(item).GetIcon());
            details.Init(_gui, item.itemId, GetPrice(item), CurrencyType.Event, () => Buy(item));
        }

        private void Buy(SpecialStoreItem item)
        {
            SharedLogicCommand.PropertyModule.BuyProperty(item.itemId);
            Refresh();
        }

        private static BB_Item Item(SpecialStoreItem item)
        {
            return BB_LodoutData.instance.GetItemById(item.itemId).GetComponent<BB_Item>();
        }

        private int GetPrice(SpecialStoreItem item)
        {
            return _definitions.itemsData.Find(x => x.Id == item.itemId).Costs.Find(x => x.Type == CurrencyType.Event).Cost;
        }
    }
}
