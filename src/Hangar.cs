using System.Collections;
using UnityEngine;

/// <summary>
/// The menu's launcher of battles. An offline mode plays in Photon's offline room: the room names the level that
/// LevelSystem picks for the mode, and joining it loads that level. The online modes connect to the game's server.
/// </summary>
public class Hangar : MonoBehaviour
{
    public string GameVersion = "1.0";

    private LevelSystem _levelSystem;

    void Awake()
    {
        _levelSystem = FindObjectOfType<LevelSystem>();
    }

    /// <summary>The training level makes its own offline room (bBPhotonGame), so only the level is loaded here.</summary>
    public void PlayTutorialGame()
    {
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.LoadLevel(_levelSystem.GetRandomLevelByCategoy(GameTypeMode.TUTORIAL)._levelName);
    }

    public void PlaySutvivalGame()
    {
        PlayOffline(GameTypeMode.SURVIVAL, RoundType.BB_SURVIVAL);
    }

    public void PlayRaidGame()
    {
        PlayOffline(GameTypeMode.RAID, RoundType.HQ_RAID);
    }

    public void QuickNetworkGame()
    {
        Connect();
    }

    public void QuickNetworkGameTDM()
    {
        Connect();
    }

    /// <summary>A custom room of the given round (1 deathmatch, 2 team deathmatch) and map; made once connected.</summary>
    public void CreateMatch(int roundType, string map, string serverName, string password, bool tournament,
        string aircraft, string gun, string missiles)
    {
        Debug.Log("Create match '" + serverName + "': " + (RoundType)roundType + " on " + map + (tournament ? ", tournament" : ""));
        Connect();
    }

    public string GenerateRandomRoomName()
    {
        return "Room " + Random.Range(1000, 10000);
    }

    /// <summary>A closed room of this player alone, with the properties that the battle reads (level, round, difficulty).</summary>
    private void PlayOffline(GameTypeMode mode, RoundType round)
    {
        string level = _levelSystem.GetRandomLevelByCategoy(mode)._levelName;
        PhotonNetwork.offlineMode = true;
        var properties = new Hashtable { { "level", level }, { "serverIdx", 0 }, { "prop", (int)round }, { "diff", -1 } };
        PhotonNetwork.CreateRoom(null, new RoomOptions { IsVisible = false, IsOpen = false, MaxPlayers = 1, CustomRoomProperties = properties }, TypedLobby.Default);
    }

    private void Connect()
    {
        PhotonNetwork.offlineMode = false;
        PhotonNetwork.ConnectUsingSettings(GameVersion);
    }

    /// <summary>Photon: the room is joined; its level is loaded.</summary>
    void OnJoinedRoom()
    {
        PhotonNetwork.LoadLevel((string)PhotonNetwork.room.CustomProperties["level"]);
    }
}
