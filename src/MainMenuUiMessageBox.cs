/*
 * Shows one of several message windows under a shared root, choosing the window by type, and hides
 * them again. ShowMessageBox activates the root, deactivates every window, enables the first
 * window of the requested type, and passes it the texts, callbacks and exit-button flag, then
 * plays an optional sound. Closing deactivates all windows and the root. Start requires an audio
 * system in the scene and hides the box.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MainMenuUiMessageBox : MonoBehaviour
{
    BB_AudioSys _audioSystem;

    public GameObject MessageBoxRoot;

    public List<MainMenuUiMessageBoxWindow> MessageBoxesList;

    public AudioClip _showSound;

    // Use this for initialization
    void Start()
    {
        _audioSystem = FindObjectOfType<BB_AudioSys>();
        if (_audioSystem == null)
        {
            // A scene without BB_AudioSys fails here, before the box is first hidden.
            throw new NullReferenceException("No audio system for sounds!");
        }
        StateMessageBox(false);
    }

    public void OnMessageBoxClose()
    {
        StateMessageBox(false);
    }

    /// <summary>
    /// сработает только когда выключаем
    /// потому что нечего окончательно закрывать
    /// </summary>
    /// <param name="state"></param>
    public void StateMessageBox(bool state)
    {
        if (!state)
        {
            CloseAllMessageBoxes();
        }
        MessageBoxRoot.gameObject.SetActive(state);
    }

    public void ShowMessageBox(string header, string message, MainMenuUiMessageBoxType type , 
        System.Action onMessageClickOkay = null, System.Action onMessageClickCancle = null, bool showExitButton = true)
    {
        MainMenuUiMessageBoxWindow currentBox = null;
        StateMessageBox(true);
        // Clearing after the root is activated leaves at most one window visible, because the loop
        // enables only the first match.
        CloseAllMessageBoxes();
        foreach (var messageBox in MessageBoxesList)
        {
            if (messageBox.MessageWindowType != type)
                continue;
            messageBox.gameObject.SetActive(true);

            currentBox = messageBox;
            break;
        }

        if (currentBox == null)
        {
            // The root has already been activated when this throws.
            throw new NullReferenceException("Window isnt found! : " + type);
        }
        else
        {
            currentBox.SetupMessage(header, message, onMessageClickOkay, onMessageClickCancle, showExitButton);

            // The sound plays only if a clip is assigned, and it is positioned at the audio
            // system's own transform.
            if (_showSound != null && _audioSystem != null)
                _audioSystem.Play(_showSound, _audioSystem.transform);
        }
    }

    public void CloseCurrentmessageBox()
    {
        // This has the same effect as StateMessageBox(false).
        CloseAllMessageBoxes();
        MessageBoxRoot.gameObject.SetActive(false);
    }

    void CloseAllMessageBoxes()
    {
        foreach (var messageBox in MessageBoxesList)
        {
            messageBox.gameObject.SetActive(false);
        }
    }
}
