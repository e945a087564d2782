/*
 * Keeps a set of CustomTab visuals matched to the toggles of a ToggleGroup. Each frame, while any
 * toggle is on, every listed tab is turned inactive and then the tab on the first active toggle is
 * turned active. OpenCustomTab switches tabs from code by clearing every toggle and then turning
 * on the one at the given list index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CustomTabs : MonoBehaviour {
    public List<CustomTab> _customTabs;
    public ToggleGroup _toogleGroup;

    /// <summary>
    /// A group assigned in the inspector is kept; otherwise one is looked up on this object, and
    /// Update does nothing while it stays null.
    /// </summary>
    void Start() {
        if (_toogleGroup == null) {
            _toogleGroup = gameObject.GetComponentSafe<ToggleGroup>();
        }
    }

    void Update() {
        if (_toogleGroup == null) {
            return;
        }

        if (_toogleGroup.AnyTogglesOn()) {
            // All tabs are reset before one is set, so exactly one tab shows as active even after
            // the selection moves.
            foreach (CustomTab tab in _customTabs) {
                tab.Active = false;
            }

            // Only the first active toggle is used; AnyTogglesOn above ensures First() has an
            // element.
            Toggle activeToggle = _toogleGroup.ActiveToggles().First();
            if (activeToggle != null) {
                CustomTab customTab = activeToggle.GetComponentSafe<CustomTab>();
                if (customTab != null) {
                    customTab.Active = true;
                }
            }
        }
    }

    /// <summary>
    /// The index goes straight to the list indexer, so a value outside 0 to count minus one throws.
    /// </summary>
    public void OpenCustomTab(int index) {
        _toogleGroup.SetAllTogglesOff();
        foreach (CustomTab tab in _customTabs) {
            tab.GetComponentSafe<Toggle>().isOn = false;
        }
        _customTabs[index].GetComponentSafe<Toggle>().Select();
        _customTabs[index].GetComponentSafe<Toggle>().isOn = true;
    }
}
