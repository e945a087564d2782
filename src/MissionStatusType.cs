/// <summary>
/// The state of one mission task; completed tasks leave the task list.
/// </summary>
public enum MissionStatusType
{
    INPROGRESS,
    COMPLETED
}
