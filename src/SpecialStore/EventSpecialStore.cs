using ModernWarplanes;
using UnityDI;

namespace SpecialStore
{
    /// <summary>
    /// The in-game event's store: fills its view with the event's items once and shows it on each open.
    /// </summary>
    public class EventSpecialStore
    {
        [Dependency]
        private IngameEventController _eventController;

        private EventSpecialStoreView _view;

        /// <summary>
        /// The currency is the player's wallet that the items are priced in; the store only lists them.
        /// </summary>
        public void Setup(EventSpecialStoreView view, CurrencyBehaviour currency)
        {
            _view = view;
        }

        public void Initialize()
        {
            ContainerHolder.Container.BuildUp(this);
            _view.ShowItems(_eventController.storeItems);
        }

        public void Show()
        {
            _view.gameObject.SetActive(true);
        }
    }
}
