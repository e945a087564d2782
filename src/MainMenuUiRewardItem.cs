/*
 * One reward card in the rewards strip. Assigning RewarItem fills the icon, the localized name and
 * the count; the name gains the reward level when the item displays its multiplier and the level
 * is positive. Setting IsSelected drives the animator's Selected bool. Highlight selects the card
 * and plays the receive sound, or only deselects when passed false.
 */
using LT.Battle;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class MainMenuUiRewardItem : MonoBehaviour
{
    public Image _icon;
	public Text _name;
	public Text _count;
    public Animator _animation;
    public CanvasGroup _canvasGroup;

    IRewardItem _rewardItem;

	public IRewardItem RewarItem {
		get
        {
            return _rewardItem;
        }
        set
        {
            _rewardItem = value;
            OnRewardItemLoaded(_rewardItem);
        }
    }

    bool _isSelected;
    public bool IsSelected {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            OnSelectionChanged(_isSelected);
        }
    }

    public AudioClip _rewardReciveSound;

    void OnRewardItemLoaded(IRewardItem item) {
        if (_icon != null)
        {
            _icon.sprite = item.GetIcon();
        }
        if (_name != null)
        {
            // A level 3 item that displays its multiplier reads as its localized name followed by
            // " (3 lvl)".
            _name.text = ScriptLocalization.Get(item.GetName()) + (item.DisplayMultiplayer() && item.GetRewardLevel() > 0 ? " (" + item.GetRewardLevel() + " lvl)" : string.Empty);
        }
        if (_count != null)
        {
            _count.text = "<color=white><size=16>x</size></color> " + item.GetRewardCount().ToString();
        }
    } 

    void OnSelectionChanged(bool newState)
    {
        if (_animation != null)
        {
            _animation.SetBool("Selected", newState);
        }
    }
    
    public void Highlight(bool isOn =  true)
    {
        IsSelected = isOn;
        if (!IsSelected)
        {
            return;
        }

        if (_rewardReciveSound != null)
        {
            BB_AudioSys.instance.Play(_rewardReciveSound, Camera.main.transform, 1.0f, 1.0f, true);
        }
    }
}
