using UnityEngine;

/// <summary>
/// Counts the player's statistics (flights made, survival kills, ...), each under its own key in
/// PlayerPrefsExtended, so the counts last between sessions. One tracker lives across scene loads.
/// </summary>
public class StatisticTracker : MonoBehaviour
{
    public static StatisticTracker Instance { get; private set; }

    public readonly string madeFlightsKey = "MadeFlights";

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void AddStatisticValue(string key, int value)
    {
        PlayerPrefsExtended.SetInt(key, PlayerPrefsExtended.GetInt(key) + value);
    }

    /// <summary>
    /// The statistic counted under the key, e.g. "Survival" for the survival record.
    /// </summary>
    public StatisticLabel GetLabel(string key)
    {
        return new StatisticLabel { _value = PlayerPrefsExtended.GetInt(key) };
    }
}
