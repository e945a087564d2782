/*
 * Shows the current mission's unfinished tasks as cloned UI items. Each change rebuilds the list:
 * old items are destroyed and a fresh clone is made for each task not yet completed. The
 * MissionBase found in Awake supplies the tasks, and calls before Awake return without effect.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using _3DArmory;

public class UiPlayerTaskList : MonoBehaviour
{
    public RectTransform _rootOfTasks;
    public UiTaskItem _taskItam;

    public RectTransform _ItemRectTransform;

    MissionBase _missionBase;

    public List<UiTaskItem> _taskList = new List<UiTaskItem>();

    private void Awake()
    {
        _missionBase = FindObjectOfType<MissionBase>();
    }

    private void Start()
    {
        UpdateTaskList();
    }

    public void OnMissionTaskStatusChanged(MissionTask task)
    {
        UpdateTaskList();
    }

    private void RemoveAllTaskList()
    {
        foreach (UiTaskItem item in _taskList)
        {
            if (item == null) { continue; }
            GameObject.Destroy(item.gameObject);
        }
        _taskList.Clear();
    }

    public void UpdateTaskList()
    {
        // No mission in the scene leaves the list untouched.
        if (_missionBase == null) { return; }

        RemoveAllTaskList();

        foreach (MissionTask task in _missionBase._missionTaskList)
        {
            if(task.MissionStatus == MissionStatusType.COMPLETED)
            {
                continue;
            }

            // Clones are parented under _ItemRectTransform with local values kept, so the
            // prototype's layout carries over.
            GameObject clone = GameObject.Instantiate(_taskItam.gameObject, _ItemRectTransform.position, _ItemRectTransform.rotation);
            UiTaskItem item = SafeGetComponent.GetComponentSafe<UiTaskItem>(clone);
            item.MissionTask = task;
            clone.transform.SetParent(_ItemRectTransform.transform, false);

            clone.gameObject.SetActive(true);


            _taskList.Add(item);
        }

        // The root stays visible while any task exists, completed ones included.
        _rootOfTasks.gameObject.SetActive(_missionBase._missionTaskList.Count > 0);
    }
}
