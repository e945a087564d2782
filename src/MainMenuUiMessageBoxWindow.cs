/*
 * Drives one message box window. SetupMessage fills the header and body, shows or hides the
 * optional exit button, stores the accept and cancel callbacks and restarts the typewriter effect
 * on the body. The OK and close handlers each run their callback once and clear it, and OK also
 * plays the accept sound. Both then hand closing to the message box controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
 
 public class MainMenuUiMessageBoxWindow:MonoBehaviour
  {
     public Text HeaderText;
     public Text MessageText;
     public Button _exitButton;
     
     public Action OnButtonMessageAction;
     public Action OnButtonMessageCancle;

     public AudioClip _acceptSound;
     
     private BB_AudioSys _audioSystem;
     private MainMenuUiMessageBox _messageBox;
     public MainMenuUiMessageBoxType MessageWindowType;

     /// <summary>
     /// Start must have run before OnCallOkay or DisableMenu, since both use the references found
     /// here. A scene without a message box controller fails here at once.
     /// </summary>
     public void Start()
     {
         _audioSystem = FindObjectOfType<BB_AudioSys>();
         _messageBox = FindObjectOfType<MainMenuUiMessageBox>();

         if (_messageBox == null) throw new NullReferenceException("message box controller is empty");
     }

     public void SetupMessage(string header, string message, Action onButtonMessage, Action onButtonCancle, bool showExitButton)
     {
         HeaderText.text = header;
         MessageText.text = message;
         if(_exitButton != null) _exitButton.gameObject.SetActive(showExitButton);
         OnButtonMessageAction = onButtonMessage;
         OnButtonMessageCancle = onButtonCancle;

         var effect = MessageText.GetComponentSafe<UiTypewriteEffect>();
         if (effect != null) effect.StartEffect();
     }

     public void OnCallClose()
     {
         if(OnButtonMessageCancle != null) OnButtonMessageCancle();
         OnButtonMessageCancle = null;

         DisableMenu();
     }
     public void OnCallOkay()
     {
         if (OnButtonMessageAction != null) OnButtonMessageAction();
         OnButtonMessageAction = null;

         if (_acceptSound != null)
         {
             // The sound is emitted from the audio system's own transform, so its source is
             // parented there and not to this window.
             _audioSystem.Play(_acceptSound, _audioSystem.transform, 1, 1, true, false);
         }

         DisableMenu();
     }

     public void DisableMenu()
     {
         _messageBox.OnMessageBoxClose();
     }
}
