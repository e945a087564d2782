using UnityEngine;

/// <summary>
/// One nation as the hangar shows it: its type and its flag.
/// </summary>
[System.Serializable]
public class Nation
{
    public NationType Type;
    public Sprite Flag;
}
