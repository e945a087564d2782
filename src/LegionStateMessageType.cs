/// <summary>
/// The messages that one state leaves for another, e.g. a battle's kick for inactivity, shown back in the menu.
/// </summary>
public enum LegionStateMessageType
{
    KICKED_BY_ACTION_TIME_OUT
}
