using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the achievements page, named after its achievement: its name, how much of it is reached, and its claim
/// button while it is reached and not claimed.
/// </summary>
public class AchievementUiItem : MainMenuUiScrollViewItem
{
    public Text _name;
    public Text _progress;
    public GameObject _claimButton;

    private Achievement _referense;

    public Achievement Referense
    {
        get { return _referense; }
        set
        {
            _referense = value;
            name = value._id;
            Refresh();
        }
    }

    /// <summary>
    /// Shows the progress again, as the statistics may have grown since the list was made.
    /// </summary>
    public void OnSelected()
    {
        Refresh();
    }

    public void Claim()
    {
        FindObjectOfType<AchievementSystem>().Claim(_referense);
        Refresh();
    }

    private void Refresh()
    {
        _name.text = _referense.GetLocalizedName();
        _progress.text = (int)(_referense.Procent * 100f) + "%";
        _claimButton.SetActive(_referense.Unlocked && !FindObjectOfType<AchievementSystem>().IsClaimed(_referense));
    }
}
