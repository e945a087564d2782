/*
 * Queues dialogue lines and plays them one at a time, with their voice clip and the on-screen
 * dialogue panel. Dialogue and Voice append items to SpeechStack. PollSpeechStack runs every 0.1 s
 * while the component is enabled: it drops clip-less items, picks the first item with a clip as
 * CurrentSpeech and, on a later poll when the AudioSource is idle, starts PlayStackItem. That
 * coroutine shows the panel, waits, hides the panel and calls ResetCurrentVoice, which removes the
 * item so the next poll can pick another. UW_Speech drops its own voices whenever IsRadioSilence
 * is false.
 */
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// dialogs sound player
/// </summary>

public class UW_Dialogue : MonoBehaviour
{
    public static UW_Dialogue instance;

    public List<DialogueStackItem> SpeechStack;
    public AudioClip               UIPingSound;

    [SerializeField]
    protected DialogueStackItem CurrentSpeech;

    public float DelayStackVoice = 1;

    protected bool Skipping;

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

        // A cleared SpeechClip means no item is active, and that is when the next playable item is
        // chosen; starting it waits for a later poll.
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
                // The break is needed because removing from the list while enumerating it would
                // throw, so at most one clip-less item is removed per poll.
                break;
            }
        }
    }

    protected IEnumerator PlayStackItem(DialogueStackItem item)
    {
        // Set before any wait: during DelayAfterStart the AudioSource is idle, so without this
        // flag each poll would start another copy of this coroutine.
        CurrentSpeech.IsProcessed = true;

        if (CurrentSpeech.DelayAfterStart > 0)
        {
            yield return new WaitForSeconds(CurrentSpeech.DelayAfterStart);
        }

        if (SafeGetComponent.GetComponentSafe<AudioSource>(gameObject) != null)
        {
            SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).clip = CurrentSpeech.SpeechClip;
            SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).Play();
        }

        // DescriptionID already holds translated text here, because Dialogue localizes it when
        // queuing; only the hero name is localized at this point.
        UiDialogueBehaiour.instance.ShowDialog(CurrentSpeech.DescriptionID,
                                               ScriptLocalization.Get(CurrentSpeech.DialogueHero.DisplayNameID),
                                               CurrentSpeech.DialogueHero.Icon,
                                               CurrentSpeech.BlackSide);

        float startTime = Time.time;
        // Shows the line for the longer of two times: clip length plus DelayStackVoice, or
        // MinimumMessageShowTime. A 3 s clip with a 1 s gap and a 5 s minimum stays 5 s; with a 2
        // s minimum it stays 4 s.
        while (Time.time < startTime + Mathf.Max(item.SpeechClip.length + DelayStackVoice, item.MinimumMessageShowTime))
        {
            if (Skipping)
            {
                // The flag is cleared when used; a skip requested while no line is in this loop
                // stays set and ends the next line at its first check.
                Skipping = false;
                break;
            }

            yield return null;
        }

        UiDialogueBehaiour.instance.StopDialog();

        ResetCurrentVoice();

        yield return true;
    }

    public void TrySkipDialog()
    {
        Skipping = true;
    }

    protected void ResetCurrentVoice()
    {
        if (CurrentSpeech.IsProcessed
            || CurrentSpeech.SpeechClip != null)
        {
            // The AudioSource is stopped only while it still holds this item's clip, so any other
            // clip set on it is left alone.
            if (SafeGetComponent.GetComponentSafe<AudioSource>(gameObject) != null
                && SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).clip == CurrentSpeech.SpeechClip)
            {
                SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).Stop();
                SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).clip = null;
            }

            SpeechStack.Remove(CurrentSpeech);
            // Clearing the clip lets PollSpeechStack treat CurrentSpeech as free and choose the
            // next item.
            CurrentSpeech.SpeechClip = null;
            CurrentSpeech.IsProcessed = false;
        }
    }

    public static bool HaveInStack(string id)
    {
        if (instance != null)
        {
            foreach (var stackItem in instance.SpeechStack)
            {
                if (stackItem.ID == id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void Dialogue(string ID, bool showBlackSide = true)
    {
        if (instance == null)
        {
            return;
        }

        foreach (var d in UOW_MissionDialogueBase.instance.DialogueStack)
        {
            if (d.ID == ID)
            {
                var dialogueHero = UOW_MissionDialogueBase.GetHero(d.HeroID);
                // The description is stored already translated, and the clip and timings are
                // copied from the entry at queue time.
                instance.SpeechStack.Add(new DialogueStackItem()
                    {
                        ID = ID,
                        SpeechClip = d.Reference.SpeechClip,
                        DialogueHero = dialogueHero,
                        DescriptionID = ScriptLocalization.Get(d.Reference.DescriptionID),
                        DelayAfterStart = d.Reference.DelayAfterStart,
                        MinimumMessageShowTime = d.Reference.MinimumMessageShowTime,
                        BlackSide = showBlackSide
                    });
                return;
            }
        }
        Debug.LogError("Can not dound: " + ID);
    }

    public static bool IsRadioSilence()
    {
        // Returns false when no instance exists, which is why UW_Speech checks the instance before
        // calling this.
        return instance != null && instance.SpeechStack.Count == 0;
    }

    public static void Voice(AudioClip clip, GameObject source, float delay = 0)
    {
        if (instance == null)
        {
            return;
        }

        foreach (var stackItem in instance.SpeechStack)
        {
            // A clip that is already queued is not added again; null clips skip this check, get
            // queued, and are later dropped by DeleteEmptyStack.
            if (stackItem.SpeechClip == clip && clip != null)
            {
                return;
            }
        }

        instance.SpeechStack.Add(new DialogueStackItem() {SpeechClip = clip, DelayAfterStart = delay});
    }

    /// <summary>
    /// Drops any half-played item and starts polling, which OnDisable stops.
    /// </summary>
    protected void OnEnable()
    {
        ResetCurrentVoice();
        CancelInvoke("PollSpeechStack");
        InvokeRepeating("PollSpeechStack", 0.1f, 0.1f);
    }

    protected void OnDisable()
    {
        // A line cut off here would leave its panel up, as PlayStackItem hides it only at its end.
        if (CurrentSpeech.IsProcessed && UiDialogueBehaiour.instance != null)
        {
            UiDialogueBehaiour.instance.StopDialog();
        }

        // The stopped item stays flagged as processed, which lets ResetCurrentVoice in OnEnable
        // drop it instead of replaying it.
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
