/*
 * Shows one page of a tab container at a time, chosen by whichever toggle in the group is on.
 * Awake caches the container's children as pages. Each Update takes the first active toggle and
 * matches its sibling index against each page's sibling index. It activates only the matching page
 * and sets the Active flag of a CustomTab component when the page has one. OpenCustomTab switches
 * the selection from code by turning every toggle off and then turning the requested one on.
 */
using System.Linq;
using CaltaTix.Legion.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaTix.Legion.UI
{
    public class TabPanel : MonoBehaviour
    {
        public GameObject _pagesContainer;
        public ToggleGroup _toggleGroup;

        private Transform[] _pages;

        private void Awake()
        {
            var container = _pagesContainer.transform;
            var pageCount = container.childCount;
            
            _pages = new Transform[pageCount];

            for (int i = 0; i < pageCount; i++)
            {
                _pages[i] = container.GetChild(i);
            }
        }
        
        private void Update()
        {
            var toggle = _toggleGroup.ActiveToggles().First().gameObject;
            var siblingIndex = toggle.transform.GetSiblingIndex();

            for (int i = 0; i < _pages.Length; i++)
            {
                var page = _pages[i];
                // Pages and toggles pair by position under their own parents: the third toggle
                // (sibling index 2) shows the third page.
                var isActiveObject = siblingIndex == page.GetSiblingIndex();
                page.gameObject.SetActive(isActiveObject);

                var tab = page.GetComponentSafe<CustomTab>();
                if (tab != null)
                {
                    tab.Active = isActiveObject;
                }
            }
        }

        public void OpenCustomTab(int index) {
            _toggleGroup.SetAllTogglesOff();
            var tabs = _toggleGroup.GetComponentSafe<CustomTabs>()._customTabs;
            foreach(var t in tabs) {
                t.GetComponentSafe<Toggle>().isOn = false;
            }
            tabs[index].GetComponentSafe<Toggle>().Select();
            tabs[index].GetComponentSafe<Toggle>().isOn = true;
        }
	}
}
