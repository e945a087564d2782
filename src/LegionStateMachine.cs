/*
 * Keeps one game-state object alive across scene loads, along with a list of messages tied to
 * states. The state is set to IN_LODOUT in the main menu and to IN_CONTRACT elsewhere, both on
 * start and after every level load. Callers post messages with AddStateMessage, query them with
 * HasMessageOnCurrentState and remove them with DestroyMessage; nothing else removes them.
 */
using System.Collections.Generic;
using UnityEngine;
public class LegionStateMachine : MonoBehaviour
{
    [SerializeField]
    LegionState _currentState = LegionState.NONE;

    List<LegionStateMessage> _stateMessages = new List<LegionStateMessage>();

    LegionState CurrentState
    {
        set
        {
            _currentState = value;
            OnStateChanged(_currentState);
        }
        get
        {
            return _currentState;
        }
    }

    void Awake()
    {
        LegionStateMachine[] finded = FindObjectsOfType<LegionStateMachine>();
        // FindObjectsOfType counts this object too, so more than one result means another copy
        // exists. In that case this object is destroyed and is never marked DontDestroyOnLoad.
        if (finded.Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    void OnStateChanged(LegionState newState)
    {

    }

    void Start()
    {
        SetupCurrentState();
    }

    void OnLevelWasLoaded(int level)
    {
        SetupCurrentState();
    }

    void SetupCurrentState()
    {
        if (Utilities.IsMainMenu() == true)
        {
            CurrentState = LegionState.IN_LODOUT;
        }
        else
        {
            CurrentState = LegionState.IN_CONTRACT;
        }
    }

    public LegionStateMessage HasMessageOnCurrentState(LegionStateMessageType message)
    {
        foreach(var stateMessage in _stateMessages)
        {
            if (stateMessage._messageType != message)
                continue;

            // A message matches only while the current state equals the state it was posted for,
            // and the first match in posting order wins.
            if (stateMessage._requaredState != GetCurrentState())
                continue;

            return stateMessage;

        }

        return null;
    }

    public LegionState GetCurrentState()
    {
        return CurrentState;
    }

    public void AddStateMessage(LegionStateMessageType messageType, LegionState state = LegionState.NONE)
    {
        // NONE stands for the state current at posting time, so a message posted in the lodout
        // with no state matches only there.
        if (state == LegionState.NONE)
        {
            state = GetCurrentState();
        }

        _stateMessages.Add(new LegionStateMessage(messageType, state));
    }

    public void DestroyMessage(LegionStateMessage message)
    {
        if (message == null)
            throw new System.NullReferenceException("Message for destroying is null");

        _stateMessages.Remove(message);
    }
}

public class LegionStateMessage
{
    public LegionStateMessageType _messageType;

    public LegionState _requaredState;

    public LegionStateMessage(LegionStateMessageType type, LegionState state)
    {
        _messageType = type;
        _requaredState = state;
    }
}
