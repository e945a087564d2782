using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One player's row on the match leaderboard. Rows are kept in order of their sort names among their siblings.
/// </summary>
public class UIMatchPlayerLead : MonoBehaviour
{
    public Text _name;
    public Text _frags;
    public Text _deaths;
    public Text _kd;
    public Text _ping;
    public Text _level;
    public GameObject _moderatorMark;
    public GameObject _vipMark;
    public GameObject _meHighlight;

    public void SetName(string playerName) { _name.text = playerName; }
    public void SetFrags(int frags) { _frags.text = frags.ToString(); }
    public void SetDeaths(int deaths) { _deaths.text = deaths.ToString(); }
    public void SetKD(float kd) { _kd.text = kd.ToString("0.00"); }
    public void SetPing(int ping) { _ping.text = ping.ToString(); }
    public void SetLevel(int level) { _level.text = level.ToString(); }
    public void SetModerator(bool state) { _moderatorMark.SetActive(state); }
    public void SetVIP(bool state) { _vipMark.SetActive(state); }
    public void SetMe(bool state) { _meHighlight.SetActive(state); }

    /// <summary>
    /// Names the row by its key (offset so negative keys sort too) and moves it before the first sibling whose
    /// name sorts after it, so a lower key is shown higher.
    /// </summary>
    public void SetSortName(int key)
    {
        gameObject.name = (100000 + key).ToString("D6");
        Transform parent = transform.parent;
        if (parent == null)
        {
            return;
        }
        transform.SetAsLastSibling();
        for (int i = 0; i < parent.childCount - 1; i++)
        {
            if (string.CompareOrdinal(parent.GetChild(i).name, gameObject.name) > 0)
            {
                transform.SetSiblingIndex(i);
                return;
            }
        }
    }
}
