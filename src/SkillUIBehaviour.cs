/*
 * Runs the skill screen. Start finds the points collector, the skill system and every SkillItemUI
 * in the scene, initializes each item and clears the info panel. Selecting an item goes through
 * the SelectedSkill setter, which moves the highlight and redraws the info panel. Raising a skill
 * checks rank and points, spends the cost, then asks the skill to increase, and OnIncreseCompleted
 * or OnIncreseFailed redraw the selected item and the panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SkillUIBehaviour : MonoBehaviour
{
    
    private SkillSystemPointsCollector _skillCollector;
    private SkillSystem _skillSystem;
    
    public List<SkillScrollRectUI> ScrollRects;
    public List<SkillItemUI> SkillItems;

    [Header("Skill selection info")] 
    public Button IncreseButton;
    public Image SkillIcon;
    public Text SkillName;
    public Text SkillRank;
    public Text SkillDescription;
    
    
    [Header("Audio")]
    public AudioClip SelectSkillAudio;
    public AudioClip IncreseSkillAudio;
    public AudioClip IncreseSkillFailedAudio;
    
    private SkillItemUI _selectedSkill;
    public SkillItemUI SelectedSkill
    {
        get => _selectedSkill;
        // All highlights are cleared before the new one is set, so only the new item stays marked.
        // Assigning null just clears them and empties the panel.
        private set
        {
            _selectedSkill = value;
            ClearSelections();
            HighlightSelectedSkill();
            PlaySelectSound();
            UpdateSkillInfo();
        }
    }

    void Start()
    {
        _skillCollector = FindObjectOfType<SkillSystemPointsCollector>();
        
        _skillSystem = FindObjectOfType<SkillSystem>();
        // Replaces any list set in the inspector with the items found in the scene.
        SkillItems = FindObjectsOfType<SkillItemUI>().ToList();
        if (SkillItems.Count == 0)
            throw new System.NullReferenceException("No skill on scene!");
        foreach (var skillItemUI in SkillItems)
            skillItemUI.InitializeSkill(_skillSystem, this);
        
        UpdateSkillInfo();
    }

    public void OnSkillSelection(SkillItemUI item)
    {
        SelectedSkill = item;
    }

    private void ClearSelections()
    {
        foreach (var skillItemUI in SkillItems)
            skillItemUI.SkillVisualSelection(false);
    }

    private void HighlightSelectedSkill()
    {
        if (SelectedSkill != null)
            SelectedSkill.SkillVisualSelection(true);
    }

    private void PlaySelectSound()
    {
    }


    void UpdateSkillInfo()
    {
        string skillName = string.Empty;
        string skillDescription = string.Empty;
        string skillRank = string.Empty;
        Sprite skillIcon = null;
        
        // With nothing selected the texts stay empty and the icon is hidden below.
        if (SelectedSkill != null)
        {
            SkillBase skillReference = SelectedSkill.GetSkillReference();
            skillName = skillReference.GetLocalizedName();
            skillDescription = skillReference.GetLocalizedDescription();
            // Joins the localized rank label and the level with a space, e.g. level 3 gives the
            // label followed by " 3".
            skillRank = I2.Loc.ScriptLocalization.Get("SkillRank") + " " + skillReference.Level;
            skillIcon = skillReference._icon;
        }
        
        SkillName.text = skillName;
        SkillDescription.text = skillDescription;
        SkillRank.text = skillRank;
        SkillIcon.sprite = skillIcon;
        
        if (IncreseButton != null)
            IncreseButton.interactable = CanIncreseSkill();
        SkillIcon.gameObject.SetActive(SelectedSkill != null);
    }

    public bool CanIncreseSkill()
    {
        if (SelectedSkill == null)
            return false;
        SkillBase skillReference = SelectedSkill.GetSkillReference();
        if (!skillReference.CanIncreseNextLevel())
            return false;
        // A cost equal to the points is allowed: cost 3 with 3 points passes, and with 2 points it
        // fails.
        if (skillReference._cost > _skillCollector.SkillPoints)
            return false;
        
        return true;
    }


    public void IncreseSelectedSkill()
    {
        if (!CanIncreseSkill()) return;
        SkillBase skillReference = SelectedSkill.GetSkillReference();
        // Points are spent before IncreseSkill runs.
        _skillCollector.SellPonts(skillReference._cost);
        
        if (SelectedSkill != null)
        {
            skillReference.IncreseSkill();
        }
    }


    public void OnIncreseCompleted()
    {
        UpdateSelectedSkillIntefrace();
    }

    public void OnIncreseFailed()
    {
        UpdateSelectedSkillIntefrace();
    }

    void UpdateSelectedSkillIntefrace()
    {
        if (SelectedSkill != null)
        {
            SelectedSkill.UpdateItem();
        }
        
        UpdateSkillInfo();
    }


    public void OpenGetSkillPoints()
    {
    }
}
