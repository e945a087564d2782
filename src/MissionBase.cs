/*
 * Shared mission base: finds the player, exposes readiness, and keeps a task list shown by
 * UiPlayerTaskList. Start launches SearchPlayer, which waits frame by frame for GameMode and its
 * GlobalPlayer. It then calls the OnPlayerStarted hook and only afterwards marks the player ready,
 * so subclass coroutines waiting on PlayerIsReady run after the hook. MissionCompleted leaves the
 * battle once. Task status changes flow from MissionTask back to the UI, which rebuilds itself
 * from _missionTaskList.
 */
using _3DArmory;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionBase : MonoBehaviour
{
    protected VehShip _playerVehShip;
    protected bool _playerIsReady = false;
    protected bool _missionCompleted = false;
    public UiPlayerTaskList _uiTaskList;

    [Header("Use fuel for this mission?")]
    public bool _missionUseFuel = true;

    [Header("Task list")]
    public List<MissionTask> _missionTaskList = new List<MissionTask>();

    /// <summary>
    /// Lazy lookup: searches the scene only while the field is unassigned, so a found list is
    /// cached.
    /// </summary>
    public UiPlayerTaskList taskList
    {
        get
        {
            if (_uiTaskList == null)
            {
                _uiTaskList = GameObject.FindObjectOfType<UiPlayerTaskList>();
            }
            return _uiTaskList;
        }
    }

    protected virtual void Awake()
    {
        if (taskList != null)
        {
            taskList.gameObject.SetActive(true);
        }
    }

    protected virtual void Start()
    {
        StartCoroutine(SearchPlayer());
    }

    private IEnumerator SearchPlayer()
    {
        // Polls once per frame until the GameMode exists.
        while (GameMode.instance == null)
        {
            yield return null;
        }
        GameMode gmode = GameMode.instance;
        if (gmode != null)
        {
            while (gmode.GlobalPlayer == null)
            {
                yield return null;
            }
        }

        _playerVehShip = SafeGetComponent.GetComponentSafe<VehShip>(gmode.GlobalPlayer);

        // The hook runs before the ready flag is set, so subclass setup such as landing happens
        // before mission coroutines continue.
        OnPlayerStarted(_playerVehShip);
        _playerIsReady = true;
    }
    protected virtual void Update()
    {
        // F1 ends the mission directly.
        if (Input.GetKeyDown(KeyCode.F1) == true)
        {
            MissionCompleted();
        }
    }

    protected virtual void MissionCompleted()
    {
        // Guard makes completion one-shot; subclasses that check the flag before calling base rely
        // on it being set here.
        if (_missionCompleted) { return; }

        _missionCompleted = true;

        LeaveBattleBehaviour leaveSceneBehaviour = GameObject.FindObjectOfType<LeaveBattleBehaviour>();
        if (leaveSceneBehaviour != null)
        {
            leaveSceneBehaviour.LeaveGame();
        }
        else
        {
            Debug.LogError("No leave behaviour!");
        }
    }

    protected virtual void OnPlayerStarted(VehShip playerShip)
    {

    }

    public bool PlayerIsReady()
    {
        return _playerIsReady;
    }

    public MissionTask AddTask(string taskName, string taskDesc)
    {
        // The constructor sets the status before the task is in the list, so its UI refresh misses
        // it; the explicit UpdateTaskList after Add shows it.
        MissionTask task = new MissionTask(taskList, taskName, taskDesc, MissionStatusType.INPROGRESS);
        _missionTaskList.Add(task);

        taskList.UpdateTaskList();

        return task;
    }

    public void ChangeTaskStatus(MissionTask task, MissionStatusType type)
    {
        task.MissionStatus = type;
    }
}



[System.Serializable]
public class MissionTask
{
    public string _missionName;
    public string _missionTaskName;

    private MissionStatusType _missionStatus;

    private UiPlayerTaskList _taskUi;

    public MissionTask(UiPlayerTaskList taskUi, string missionName, string missionTaskName, MissionStatusType defaultStatus = MissionStatusType.INPROGRESS)
    {
        _taskUi = taskUi;

        _missionName = missionName;
        _missionTaskName = missionTaskName;

        this.MissionStatus = defaultStatus;
    }

    public MissionStatusType MissionStatus
    {
        get
        {
            return _missionStatus;
        }
        set
        {
            _missionStatus = value;
            // Every assignment, including the constructor's, notifies the UI, which rebuilds the
            // whole list.
            OnMissionStatusChanged(_missionStatus);
        }
    }

    private void OnMissionStatusChanged(MissionStatusType newStatus)
    {
        if (_taskUi != null)
        {
            _taskUi.OnMissionTaskStatusChanged(this);
        }
    }

    public string GetLocalizedName() { 
        // Both names serve as localization keys for the lookup.
        return I2.Loc.ScriptLocalization.Get(_missionName);
    }

    public string GetLocalizedDescription() { 
        return I2.Loc.ScriptLocalization.Get(_missionTaskName);
    }
}
