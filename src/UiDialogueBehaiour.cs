/*
 * Shows and hides the dialogue panel for UW_Dialogue through a static instance set in Awake.
 * ShowDialog hides the root panel, fills it through DialogInterface and shows it again. All of
 * this happens inside the StartCoroutine call, because NewDialog finishes before its first yield.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// in combination with MissionDialogueBase demonstrates flexible, easily read by writers io dialog system.
/// </summary>

public class UiDialogueBehaiour : MonoBehaviour
{
    public static UiDialogueBehaiour instance;

    public DialogInterface DialogPanel;
    public GameObject DialogRootPanel;

    void Awake()
    {
        instance = this;
    }

    public void ShowDialog(string dialog, string author, Sprite icon, bool blackSide = true)
    {
        StopCoroutine(NewDialog(string.Empty, string.Empty, null, false));
        StartCoroutine(NewDialog(dialog, author, icon, blackSide));
    }

    public void StopDialog()
    {
        ClosePanel();
    }

    protected IEnumerator NewDialog(string dialog, string author, Sprite icon, bool blackSide)
    {
        ClosePanel();
        DialogPanel.ShowScreen(dialog, author, icon, blackSide);
        OpenPanel();
        yield break;
    }

    void ClosePanel()
    {
        // Both StopDialog and every new line pass through here; only the root object is toggled,
        // and the labels keep their last text.
        DialogRootPanel.SetActive(false);
    }

    void OpenPanel()
    {
        DialogRootPanel.SetActive(true);
    }
}
