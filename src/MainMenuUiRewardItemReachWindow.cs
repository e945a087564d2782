/*
 * Pop-up that shows one message for two seconds. StartMessage fills the title, description and
 * icon, triggers the Effect animation and the unlock sound, and stores the callback. It then
 * starts a coroutine that hides the window, invokes the callback and clears it. The rewards screen
 * uses that callback to drop the message from its queue and move on to the next.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiRewardItemReachWindow : MonoBehaviour
{
    public Animator _animator;
    public RectTransform _windowRectTransform;
    public Text _titleText;
    public Text _descriptionText;
    public Image _icon;
    public AudioClip _unlockAudioClip;

    private System.Action OnEndEvent;

    public void StartMessage(RewardMessage message, System.Action onEndEvent)
    {
        StartMessage(message._title, message._description, message._ImageSprite, onEndEvent);
    }


    public void StartMessage(string title, string description, Sprite image, System.Action onEndEvent)
    {
        _windowRectTransform.gameObject.SetActive(true);

        _titleText.text = title;
        _descriptionText.text = description;
        _icon.sprite = image;

        if (_animator != null)
        {
            _animator.SetTrigger("Effect");
        }
        if(_unlockAudioClip != null)
        {
            BB_AudioSys.instance.Play(_unlockAudioClip, Camera.main.transform, 1.0f, 1.0f, true);
        }

        OnEndEvent = onEndEvent;
        
        StartCoroutine(UpdateEnumerator());
    }

    IEnumerator UpdateEnumerator()
    {
        yield return new WaitForSeconds(2.0f);

        _windowRectTransform.gameObject.SetActive(false);
        
        if (OnEndEvent != null)
        {
            OnEndEvent();
        }

        // Cleared after the call so the stored callback runs once.
        OnEndEvent = null;
    }
}
