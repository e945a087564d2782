using SpecialStore;
using UnityEngine;

namespace HQRaid
{
    /// <summary>
    /// The HQ raid in the menu: its store lists the raid's items (HQRaidData's store).
    /// </summary>
    public class HQRaidManager : MonoBehaviour
    {
        [SerializeField] private EventSpecialStoreView _storePrefab;

        private EventSpecialStoreView _store;

        /// <summary>
        /// The store's window is made and filled on the first open and shown again on later ones.
        /// </summary>
        public void ShowStore()
        {
            if (_store == null)
            {
                _store = Instantiate(_storePrefab);
                _store.ShowItems(HQRaidData.instance.store.storeItems);
            }

            _store.gameObject.SetActive(true);
        }
    }
}
