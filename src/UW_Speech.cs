/*
 * Queues short voice clips, each tied to a source object, and plays them one at a time through an
 * AudioSource on this object, with no on-screen panel. While enabled it polls every 0.1 s and
 * picks and starts items the same way UW_Dialogue does. PlayStackItem waits a fixed time before
 * ResetCurrentVoice removes the item. Voice drops new clips while UW_Dialogue has lines queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Voices speech player
/// </summary>
[Serializable]
public class SpeechStackItem
{
    public AudioClip SpeechClip;
    public GameObject Source;

    public float DelayAfterStart;
    public bool IsProcessed;
}

public class UW_Speech : MonoBehaviour
{
    public static UW_Speech instance;

    public List<SpeechStackItem> SpeechStack;
    public AudioClip             UIPingSound;

    [SerializeField]
    protected SpeechStackItem CurrentSpeech;

    public float DelayStackVoice = 1;

    protected void Awake()
    {
        instance = this;
    }

    protected void Start()
    {
        if (SafeGetComponent.GetComponentSafe<AudioSource>(gameObject) == null)
        {
            gameObject.AddComponent<AudioSource>();
        }

        if (transform.parent == null)
        {
            var cam = Camera.main;
            if (cam != null)
            {
                transform.parent        = cam.transform;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
            }
        }
    }

    protected void PollSpeechStack()
    {
        if (SpeechStack.Count == 0)
        {
            return;
        }

        DeleteEmptyStack();

        if (CurrentSpeech.SpeechClip == null)
        {
            foreach (var speechStackItem in SpeechStack)
            {
                if (speechStackItem.SpeechClip != null)
                {
                    CurrentSpeech = speechStackItem;
                    break;
                }
            }
        }
        else if (!SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).isPlaying)
        {
            try
            {
                if (CurrentSpeech.IsProcessed == false)
                {
                    StartCoroutine(PlayStackItem(CurrentSpeech));
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    protected void DeleteEmptyStack()
    {
        foreach (var speechStackItem in SpeechStack)
        {
            if (speechStackItem.SpeechClip == null)
            {
                SpeechStack.Remove(speechStackItem);
                break;
            }
        }
    }

    protected IEnumerator PlayStackItem(SpeechStackItem item)
    {
        // Set first so that polls during the start delay do not start a second coroutine for the
        // same item.
        CurrentSpeech.IsProcessed = true;

        if (CurrentSpeech.DelayAfterStart > 0)
        {
            yield return new WaitForSeconds(CurrentSpeech.DelayAfterStart);
        }

        if (SafeGetComponent.GetComponentSafe<AudioSource>(gameObject) != null)
        {
            SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).PlayOneShot(CurrentSpeech.SpeechClip);
        }
        // Waits the clip length plus DelayStackVoice after the start delay; for example, a 2.5 s
        // clip with a gap of 1 waits 3.5 s. There is no skip.
        yield return new WaitForSeconds(item.SpeechClip.length + DelayStackVoice);

        ResetCurrentVoice();

        yield return true;
    }

    protected void      ResetCurrentVoice()
    {
        if (CurrentSpeech.IsProcessed
            || CurrentSpeech.SpeechClip != null)
        {
            SpeechStack.Remove(CurrentSpeech);
            CurrentSpeech.SpeechClip = null;
            CurrentSpeech.IsProcessed = false;
        }
    }

    public static void Voice(AudioClip clip, GameObject source, float delay = 0,
                             bool destroyAllOtherSpeechesFromThisShip = false, bool superpriority = false)
    {
        if (instance == null)
        {
            return;
        }

        // Dialogue takes precedence: while any dialogue line is queued, this voice is dropped
        // rather than delayed.
        if (UW_Dialogue.instance != null && !UW_Dialogue.IsRadioSilence())
        {
            return;
        }

        foreach (var stackItem in instance.SpeechStack)
        {
            // The duplicate check also matches null, so only one null-clip item can be queued at a
            // time.
            if (stackItem.SpeechClip == clip )
            {
                return;
            }
        }

        // superpriority empties the whole queue; otherwise destroyAllOtherSpeechesFromThisShip
        // removes only this source's items. Neither stops a clip that is already playing: its
        // coroutine still finishes and then finds nothing to remove.
        if(superpriority)
        {
            instance.SpeechStack.Clear();
        }
        else if (destroyAllOtherSpeechesFromThisShip)
        {
            ClearVoiceForObject(source);
        }

        instance.SpeechStack.Add(new SpeechStackItem() {SpeechClip = clip, Source = source, DelayAfterStart = delay});
    }

    public static void ClearVoiceForObject(GameObject source)
    {
        // Uses instance without a check, so a live UW_Speech must exist. Removes every queued item
        // whose Source is this object.
        instance.SpeechStack.RemoveAll((obj) => { return obj.Source == source; });
    }

    protected void OnEnable()
    {
        ResetCurrentVoice();
        CancelInvoke("PollSpeechStack");
        InvokeRepeating("PollSpeechStack", 0.1f, 0.1f);
    }

    protected void OnDisable()
    {
        // A stopped item keeps IsProcessed set, so ResetCurrentVoice in OnEnable removes it; this
        // class has no panel to close.
        StopAllCoroutines();
        CancelInvoke("PollSpeechStack");
    }

    public static void PlaySimpleSound(AudioClip clip, float volume = 1)
    {
        if (SafeGetComponent.GetComponentSafe<AudioSource>(instance) != null)
        {
            SafeGetComponent.GetComponentSafe<AudioSource>(instance).PlayOneShot(clip, volume);
        }
    }
}
