/*
 * Holds the scene's dialogue heroes and dialogue entries, edited in the inspector, and finds them
 * by ID through a static instance set in Awake. UW_Dialogue.Dialogue reads these entries to build
 * its queued speech items.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using System.Linq;

/// <summary>
/// stores and looks up dialogue data 
/// </summary>

[Serializable]
public class DialogueHero
{
    public string ID;
    public string DisplayNameID;
    public Sprite Icon;
}

[Serializable]
public class DialogueBaseStack
{
    public string ID;
    public string HeroID;
    
    /// <summary>
    /// Holds the clip, localization key and timings that are copied into each queued item; the hero
    /// is looked up from HeroID instead.
    /// </summary>
    public DialogueStackItem Reference;
}

[Serializable]
public class DialogueStackItem
{
    [HideInInspector]
    public string ID;
    public AudioClip SpeechClip;
    public DialogueHero DialogueHero;
    public string DescriptionID;
    [Header("Сколько сообщение будет висеть минимально по времени (NOT WORK)")]
    public float MinimumMessageShowTime;
    [Header("Пауза перед началом сообщения")]
    public float DelayAfterStart;
    [Header("Остальное лучше не трогать")]
    public bool IsProcessed;
    public bool BlackSide = true;
}

public class UOW_MissionDialogueBase : MonoBehaviour
{
    public static UOW_MissionDialogueBase instance;

    public List<DialogueHero> DialogueHeroes;

    public List<DialogueBaseStack> DialogueStack;

    void Awake()
    {
        instance = this;
    }

    public static DialogueBaseStack Get(string id)
    {
        if (instance != null)
        {
            // Returns the first entry with a matching ID; when there is no instance or no match,
            // it logs an error and returns null.
            foreach (var s in instance.DialogueStack.Where(s => s.ID == id))
            {
                return s;
            }
        }
        Debug.LogError("Can not find dialog stack: " + id);
        return null;
    }

    public static DialogueHero GetHero(string id)
    {
        if (instance != null)
        {
            foreach (var s in instance.DialogueHeroes.Where(s => s.ID == id))
            {
                return s;
            }
        }
        Debug.LogError("Can not find dialog hero: " + id);
        return null;
    }
}
