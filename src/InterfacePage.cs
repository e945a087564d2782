/*
 * Builds the language picker. Start gathers every language item under the grid, reorders them by
 * language name, links each back to this page and marks the current language. An item's click then
 * lands in SelectItem, which switches the language and saves the choice.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;

public class InterfacePage : MonoBehaviour
{
    public List<UiLanguageItem> _languageItems;
    public RectTransform _gridTransform;

    private void Start()
    {
        _languageItems = _gridTransform.GetComponentsInChildren<UiLanguageItem>().ToList();

        int objectOrder = 0;
        // Sibling index follows the sorted order, e.g. German, English, French become English 0,
        // French 1, German 2 in the layout.
        foreach (UiLanguageItem item in _languageItems.ToList().OrderBy(x => x._language))
        {
            item._interfacePage = this;

            item.MarkSelection(LocalizationManager.CurrentLanguage == item._language);
            item.transform.SetSiblingIndex(objectOrder);

            objectOrder++;
        }
    }

    public void SelectItem(UiLanguageItem item)
    {
        LocalizationManager.CurrentLanguage = item._language;

        // Stores the choice under the localization manager's own preference key so it persists
        // across launches.
        PlayerPrefs.SetString(LocalizationManager.PPREFS_CURRENT_LANGUAGE_KEY, item._language);
    }
}
