/// <summary>
/// How an AI unit looks for targets: FULL_SEARCH goes through every target of the GameMode.
/// </summary>
public enum AritifitialInteligenceSearchTargetsMode
{
    FULL_SEARCH
}
