using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the mission task list: the task's localized name and description.
/// </summary>
public class UiTaskItem : MonoBehaviour
{
    public Text _taskName;
    public Text _taskDescription;

    public MissionTask MissionTask
    {
        set
        {
            _taskName.text = value.GetLocalizedName();
            _taskDescription.text = value.GetLocalizedDescription();
        }
    }
}
