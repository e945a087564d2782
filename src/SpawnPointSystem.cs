using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Hands out the scene's spawn points by type, picked at random.
/// </summary>
public class SpawnPointSystem : MonoBehaviour
{
    static SpawnPointSystem _instance;

    /// <summary>
    /// The system in the loaded scenes; null when there is none.
    /// </summary>
    public static SpawnPointSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SpawnPointSystem>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A random enabled point of the type that is not among the used ones; null when none is left.
    /// </summary>
    public SpawnPoint GetRespawnPoint(SpawnPointType type, params SpawnPoint[] used)
    {
        List<SpawnPoint> free = FindObjectsOfType<SpawnPoint>()
            .Where(p => p.isActiveAndEnabled && p.Type == type && !used.Contains(p))
            .ToList();
        return free.Count > 0 ? free[Random.Range(0, free.Count)] : null;
    }
}
