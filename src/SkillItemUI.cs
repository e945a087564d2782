/*
 * Shows one skill slot bound by its Id to a skill from the skill system. SkillUIBehaviour calls
 * InitializeSkill, and assigning SkillReference sets the icon, redraws the lock tint and level,
 * then marks the item initialized. Select hands the item to the skill screen, finding one in the
 * scene if none was given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkillItemUI : MonoBehaviour
{
    [Header("Enter skill ID here:")]
    public string Id;

    [Space(5)]
    public Image SkillIcon;
    public Image Selected;

    
    private SkillSystem _skillSystem;
    private SkillUIBehaviour _skillUiBehaviour;
    
    public SkillLevelUI SkillLevelConroller;
    
    [SerializeField, Header("Debug Reference")]
    private SkillBase _skillReference;
    public SkillBase SkillReference
    {
        get => _skillReference;
        private set
        {
            _skillReference = value;
            OnSkillReferenceLoaded(_skillReference);
        }
    }

    
    private bool _isInitialized;
    
    public void InitializeSkill(SkillSystem skillSystem,SkillUIBehaviour skillUIBehaviour)
    {
        // A second call does nothing once a skill has loaded. The early returns below leave the
        // item uninitialized, so Select will throw later.
        if (_isInitialized)
            return;
        // Stored before the checks, so even an item that fails to load keeps its screen reference.
        _skillUiBehaviour = skillUIBehaviour;
        
        if (string.IsNullOrEmpty(Id))
        {
            Debug.LogError("No skill ID: "+gameObject.name);
            return;
        }
        _skillSystem = skillSystem;
        if (_skillSystem == null)
        {
            Debug.LogError("No skill system founded");
            return;
        }
        
        
        SkillReference = _skillSystem.GetSkill(Id);
    }

    void OnSkillReferenceLoaded(SkillBase skill)
    {
        SkillIcon.sprite = skill._icon;
        UpdateItem();
        _isInitialized = true;
    }

    void UpdateIcon()
    {
        SkillBase skillReference = GetSkillReference();
        if (skillReference == null) return;
        // Dividing white by 2 halves every channel, alpha included, so a locked skill shows at
        // (0.5, 0.5, 0.5, 0.5): darker and half transparent.
        SkillIcon.color = skillReference.Unlocked ? Color.white : Color.white/2f;
    }

    public void UpdateItem()
    {
        UpdateIcon();
        UpdateLevel();
    }

    void UpdateLevel()
    {
        // Level bars are optional; without them only the icon updates.
        if (SkillLevelConroller != null)
            SkillLevelConroller.Level = SkillReference.Level;
    }

    public void Select()
    {
        if (!_isInitialized)
            throw new NullReferenceException("Not initialized yet");
        if (_skillUiBehaviour == null)
        {
            _skillUiBehaviour = FindObjectOfType<SkillUIBehaviour>();
        }

        if (_skillUiBehaviour != null)
        {
            _skillUiBehaviour.OnSkillSelection(this);
        }
        else
        {
            Debug.LogError("No skill UI Behaviour");
        }
    }

    public void SkillVisualSelection(bool state)
    {
        Selected.gameObject.SetActive(state);
    }

    public SkillBase GetSkillReference()
    {
        return SkillReference;
    }
}
