using UnityEngine;

/// <summary>
/// A place in the scene where a plane or a ship enters the battle.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public SpawnPointType Type = SpawnPointType.AIR;

    /// <summary>
    /// Puts the object at this point, facing the point's forward.
    /// </summary>
    public void AttachObject(Transform obj)
    {
        obj.position = transform.position;
        obj.rotation = transform.rotation;
    }
}
