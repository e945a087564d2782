using System.Collections;
using UnityEngine;

/// <summary>
/// The menu's launcher of battles. An offline mode plays in Photon's offline room: the room names the level that
/// LevelSystem picks for the mode, and joining it loads that level. The online modes connect to the game's server.
/// </summary>
public class Hangar : MonoBehaviour
{
    /// <summary>Players of an online room.</summary>
    public const int OnlinePlayers = 8;

    /// <summary>How long a player whose connection drops stays in the room (ms): the others see its plane disconnected.</summary>
    public const int PlayerTtl = 10000;

    private static readonly string[] LobbyProperties = { "level", "prop", "password", "tournament" };

    private LevelSystem _levelSystem;
    private System.Action _whenConnected;
    private GameTypeMode _quickMode;
    private RoundType _quickRound;

    void Awake()
    {
        _levelSystem = FindObjectOfType<LevelSystem>();
        // Back in the menu an offline battle is over: the menu plays online unless the build is offline.
        PhotonNetwork.offlineMode = GlobalSettings.Mode == GlobalMode.OFFLINE;
        // A tournament's loadout ends with its battle: the menu equips the saved items again.
        if (BB_LodoutData.instance != null)
        {
            BB_LodoutData.instance.LoadEquip();
        }
    }

    /// <summary>
    /// One of the missions at random: the training level makes its own offline room (bBPhotonGame), so only the level is
    /// loaded here; another mission plays in an offline mission room.
    /// </summary>
    public void PlayTutorialGame()
    {
        string level = _levelSystem.GetRandomLevelByCategoy(GameTypeMode.TUTORIAL)._levelName;
        PhotonNetwork.offlineMode = true;
        if (level == Utilities.TrainingLevelName)
        {
            PhotonNetwork.LoadLevel(level);
        }
        else
        {
            PlayOffline(level, RoundType.BB_MISSION);
        }
    }

    public void PlaySutvivalGame()
    {
        PlayOffline(GameTypeMode.SURVIVAL, RoundType.BB_SURVIVAL);
    }

    public void PlayRaidGame()
    {
        PlayOffline(GameTypeMode.RAID, RoundType.HQ_RAID);
    }

    /// <summary>Quick play: a random open deathmatch room without a password, or a new one on a random online map.</summary>
    public void QuickNetworkGame()
    {
        QuickPlay(GameTypeMode.ONLINE, RoundType.BB_DEATHMATCH);
    }

    public void QuickNetworkGameTDM()
    {
        QuickPlay(GameTypeMode.TDM, RoundType.BB_TEAMDEATHMATCH);
    }

    /// <summary>A custom room of the given round (1 deathmatch, 2 team deathmatch) and map; made once connected.</summary>
    public void CreateMatch(int roundType, string map, string serverName, string password, bool tournament,
        string aircraft, string gun, string missiles)
    {
        Debug.Log("Create match '" + serverName + "': " + (RoundType)roundType + " on " + map + (tournament ? ", tournament" : ""));
        if (tournament)
        {
            // A tournament flies the loadout that the tournament options chose, owned or not; SaveEquip never keeps it.
            foreach (string itemId in new[] { aircraft, gun, missiles })
            {
                GameObject item = BB_LodoutData.instance.GetItemById(itemId);
                if (item != null)
                {
                    BB_LodoutData.instance.Equip(item);
                }
            }
        }
        WhenConnected(() => CreateOnlineRoom(serverName, map, (RoundType)roundType, password, tournament));
    }

    public string GenerateRandomRoomName()
    {
        return "Room " + Random.Range(1000, 10000);
    }

    /// <summary>A closed room of this player alone, with the properties that the battle reads (level, round, difficulty).</summary>
    private void PlayOffline(GameTypeMode mode, RoundType round)
    {
        PlayOffline(_levelSystem.GetRandomLevelByCategoy(mode)._levelName, round);
    }

    private void PlayOffline(string level, RoundType round)
    {
        PhotonNetwork.offlineMode = true;
        var properties = new Hashtable { { "level", level }, { "serverIdx", 0 }, { "prop", (int)round }, { "diff", -1 } };
        PhotonNetwork.CreateRoom(null, new RoomOptions { IsVisible = false, IsOpen = false, MaxPlayers = 1, CustomRoomProperties = properties }, TypedLobby.Default);
    }

    private void QuickPlay(GameTypeMode mode, RoundType round)
    {
        _quickMode = mode;
        _quickRound = round;
        WhenConnected(() => PhotonNetwork.JoinRandomRoom(new Hashtable { { "prop", (int)round }, { "password", "" } }, 0));
    }

    /// <summary>An open, listed room; its lobby properties show its map, round and lock in the room browser.</summary>
    private void CreateOnlineRoom(string name, string level, RoundType round, string password, bool tournament)
    {
        var properties = new Hashtable
        {
            { "level", level }, { "serverIdx", 0 }, { "prop", (int)round }, { "diff", -1 }, { "password", password }, { "tournament", tournament }
        };
        PhotonNetwork.CreateRoom(name, new RoomOptions
        {
            MaxPlayers = OnlinePlayers, PlayerTtl = PlayerTtl, CustomRoomProperties = properties, CustomRoomPropertiesForLobby = LobbyProperties
        }, TypedLobby.Default);
    }

    /// <summary>Runs the action now when in the lobby, else once the lobby is joined, connecting if need be.</summary>
    private void WhenConnected(System.Action action)
    {
        if (PhotonNetwork.insideLobby)
        {
            action();
            return;
        }
        _whenConnected = action;
        if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
        {
            PhotonNetwork.ConnectUsingSettings(ServerSettimgs.PHOTON_PLAYER_SERVER);
        }
    }

    /// <summary>Photon: in the lobby; a launch that waited for the connection goes on.</summary>
    void OnJoinedLobby()
    {
        var action = _whenConnected;
        _whenConnected = null;
        if (action != null)
        {
            action();
        }
    }

    /// <summary>Photon: no open room of the quick round; this player makes one.</summary>
    void OnPhotonRandomJoinFailed()
    {
        CreateOnlineRoom(null, _levelSystem.GetRandomLevelByCategoy(_quickMode)._levelName, _quickRound, "", false);
    }

    void OnPhotonCreateRoomFailed(object[] codeAndMessage)
    {
        LaunchFailed(codeAndMessage);
    }

    void OnPhotonJoinRoomFailed(object[] codeAndMessage)
    {
        LaunchFailed(codeAndMessage);
    }

    /// <summary>The loading box closes and the message box tells why.</summary>
    private void LaunchFailed(object[] codeAndMessage)
    {
        FindObjectOfType<MainMenuUiLoadingBoxBehaviour>().StateLoading(false);
        FindObjectOfType<MainMenuUiMessageBox>().ShowMessageBox(I2.Loc.ScriptLocalization.Get("ROOM_FAILED"), (string)codeAndMessage[1],
            MainMenuUiMessageBoxType.Message);
    }

    /// <summary>
    /// Photon: the room is joined. In a (team) deathmatch the player takes a team first (team deathmatch: the smaller of 0 and 1, the leaders board's;
    /// deathmatch: its own number, every other plane an enemy); then the room's level is loaded.
    /// </summary>
    void OnJoinedRoom()
    {
        var room = PhotonNetwork.room.CustomProperties;
        var round = room["prop"] is int prop ? (RoundType)prop : RoundType.BB_MISSION;
        if (round == RoundType.BB_DEATHMATCH || round == RoundType.BB_TEAMDEATHMATCH)
        {
            int team = PhotonNetwork.player.ID;
            if (round == RoundType.BB_TEAMDEATHMATCH)
            {
                int first = 0;
                foreach (PhotonPlayer other in PhotonNetwork.otherPlayers)
                {
                    first += other.CustomProperties["team"] is int otherTeam && otherTeam == 0 ? 1 : 0;
                }
                team = first * 2 <= PhotonNetwork.otherPlayers.Length ? 0 : 1;
            }
            PhotonNetwork.player.SetCustomProperties(new Hashtable { { "team", team } });
        }
        PhotonNetwork.LoadLevel((string)room["level"]);
    }
}
