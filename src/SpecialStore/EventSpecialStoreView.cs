using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpecialStore
{
    /// <summary>
    /// The event store's window: the player's event currency, and the items as clones of a hidden reference line under
    /// the content, each a button named after its item.
    /// </summary>
    public class EventSpecialStoreView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _content;

        [SerializeField]
        private Button _itemReference;

        [SerializeField]
        private Text _balance;

        /// <summary>
        /// Raised with the item whose line is clicked.
        /// </summary>
        public Action<SpecialStoreItem> onItemClicked;

        /// <summary>
        /// Replaces the lines: one a item, with the text that label gives for it (its id without one).
        /// </summary>
        public void ShowItems(List<SpecialStoreItem> items, Func<SpecialStoreItem, string> label = null)
        {
            _itemReference.gameObject.SetActive(false);
            foreach (Transform old in _content)
            {
                Destroy(old.gameObject);
            }

            foreach (var item in items)
            {
                var line = Instantiate(_itemReference, _content);
                line.name = item.itemId;
                line.GetComponentInChildren<Text>(true).text = label != null ? label(item) : item.itemId;
                line.onClick.AddListener(() => onItemClicked(item));
                line.gameObject.SetActive(true);
            }
        }

        public void ShowBalance(int balance)
        {
            _balance.text = balance.ToString();
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
