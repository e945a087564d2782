using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpecialStore
{
    /// <summary>
    /// The event store's window: lists the items as clones of a hidden reference line under the content.
    /// </summary>
    public class EventSpecialStoreView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _content;

        [SerializeField]
        private Text _itemReference;

        /// <summary>
        /// One line a item: its id and price.
        /// </summary>
        public void ShowItems(List<SpecialStoreItem> items)
        {
            _itemReference.gameObject.SetActive(false);

            foreach (var item in items)
            {
                var line = Instantiate(_itemReference, _content);
                line.text = item.itemId + " " + item.price;
                line.gameObject.SetActive(true);
            }
        }
    }
}
