/*
 * One entry in the language picker. It shows its selection mark whenever its language is the
 * current one, and on click asks its page to switch to it.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UiLanguageItem : MonoBehaviour
{
    [HideInInspector]
    public InterfacePage _interfacePage;
    public Image _selection;
    public Image _icon;
    [Header("Enter language here!")]
    public string _language;

    private void Update()
    {
        // Rechecked every frame, so the mark follows language changes made from anywhere.
        MarkSelection(LocalizationManager.CurrentLanguage == _language);
    }

    public void MarkSelection(bool selection)
    {
        _selection.gameObject.SetActive(selection);
    }

    public void ClickSelection()
    {
        // _interfacePage is set by InterfacePage.Start, so a click before that throws.
        _interfacePage.SelectItem(this);
    }
}
