using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running battle: the round being played, the local player, every target that AI and aiming can pick, and
/// where players spawn. A mode's own rules live in the GameModeBase beside it on the same object, which the event
/// hooks here pass on to.
/// </summary>
public class GameMode : MonoBehaviour
{
    /// <summary>
    /// Same numbers as RoundType, so a mode casts to its round type.
    /// </summary>
    public enum Mode
    {
        DEATH_MATCH = (int)RoundType.BB_DEATHMATCH,
        TEAM_DEATH_MATCH = (int)RoundType.BB_TEAMDEATHMATCH,
        SURVIVAL = (int)RoundType.BB_SURVIVAL,
        MISSION = (int)RoundType.BB_MISSION,
        HQ_RAID = (int)RoundType.HQ_RAID
    }

    public static GameMode instance;

    /// <summary>
    /// The round this scene is made for; used when the room names none.
    /// </summary>
    [Header("Round of this scene")]
    public RoundType DefaulMode = RoundType.BB_DEATHMATCH;

    /// <summary>
    /// Set by Player when the local player's plane spawns.
    /// </summary>
    public Player GlobalPlayer { get; set; }

    /// <summary>
    /// Filled by Targetable itself while it is enabled.
    /// </summary>
    public List<Targetable> Targets { get; } = new List<Targetable>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// The room's round property "prop" when the room has one, else DefaulMode.
    /// </summary>
    public Mode GetCurrentMode()
    {
        Room room = PhotonNetwork.room;
        if (room != null && room.CustomProperties.ContainsKey("prop"))
        {
            return (Mode)(int)room.CustomProperties["prop"];
        }
        return (Mode)DefaulMode;
    }

    /// <summary>
    /// A random player spawn point, or this object's own transform when the scene has none.
    /// </summary>
    public Transform GetRepawnPoint()
    {
        SpawnPointSystem system = SpawnPointSystem.Instance;
        SpawnPoint point = system != null ? system.GetRespawnPoint(SpawnPointType.PLAYER) : null;
        return point != null ? point.transform : transform;
    }

    public void OnKIllObject()
    {
        GameModeBase rules = GetComponent<GameModeBase>();
        if (rules != null)
        {
            rules.OnKIllObject();
        }
    }

    public void OnPlayerDestroyTarget()
    {
        GameModeBase rules = GetComponent<GameModeBase>();
        if (rules != null)
        {
            rules.OnPlayerDestroyTarget();
        }
    }

    public void OnPlayerLaunchMissile()
    {
        GameModeBase rules = GetComponent<GameModeBase>();
        if (rules != null)
        {
            rules.OnPlayerLaunchMissile();
        }
    }
}
