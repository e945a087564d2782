// Stand-in for Photon PUN's PhotonNetwork: offline mode (a room of this player alone), and online a client of the
// Photon stand-in server (stubs/Photon/Server): lobby, rooms, properties, Instantiate, RPCs and serialize streams.
// What arrives from the server waits in a queue that each Engine frame empties on the game's thread while
// isMessageQueueRunning; the callbacks are sent by name to the scene's MonoBehaviours, as PUN does.
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected
}

public enum DisconnectCause
{
    ExceptionOnConnect,
    DisconnectByServer
}

public static class PhotonNetwork
{
    /// <summary>View ids per player: a player's views are numbered from its ID times this.</summary>
    public const int MAX_VIEW_IDS = 1000;

    private static readonly Stopwatch _clock = Stopwatch.StartNew();
    private static readonly List<KeyValuePair<int, GameObject>> _instantiated = new List<KeyValuePair<int, GameObject>>();
    private static int _lastViewId;
    private static Connection _connection;
    private static ConnectionState _state;
    private static long _helloAt;
    private static long _serverOffset;
    private static int _ping;
    private static bool _onlineRoom;
    private static float _lastSerialize;
    private static RoomInfo[] _roomList = new RoomInfo[0];

    /// <summary>While false, incoming messages wait in the queue instead of reaching the game's objects.</summary>
    public static bool isMessageQueueRunning { get; set; } = true;

    /// <summary>In offline mode rooms, Instantiate and RPCs run on this machine only; there is no server.</summary>
    public static bool offlineMode { get; set; }

    /// <summary>How often a second the owned views' OnPhotonSerializeView is sent to the others.</summary>
    private const int SendRateOnSerialize = 10;

    /// <summary>The local player; its ID is -1 until it enters a room.</summary>
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1, true);

    /// <summary>The name that the other players in a room see for this player.</summary>
    public static string playerName
    {
        get { return player.NickName; }
        set
        {
            player.NickName = value;
            if (_onlineRoom)
            {
                _connection.Send("nick", value);
            }
        }
    }

    /// <summary>The round trip to the server in ms; offline there is no server, so 0.</summary>
    public static int GetPing()
    {
        return offlineMode ? 0 : _ping;
    }

    /// <summary>The server's clock in seconds (offline: the game's time), the timestamps of RPCs and streams.</summary>
    public static double time
    {
        get { return offlineMode || _state != ConnectionState.Connected ? Time.time : (_clock.ElapsedMilliseconds + _serverOffset) / 1000.0; }
    }

    public static bool connected
    {
        get { return offlineMode || _state == ConnectionState.Connected; }
    }

    public static ConnectionState connectionState
    {
        get { return offlineMode ? ConnectionState.Connected : _state; }
    }

    public static bool insideLobby { get; private set; }

    /// <summary>Players and rooms on the server (its app stats).</summary>
    public static int countOfPlayers { get; private set; }

    public static int countOfRooms { get; private set; }

    /// <summary>Connects to the Photon stand-in server at 127.0.0.1 and the port of the setting PHOTON_PORT.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (_state != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + _state);
            return false;
        }
        if (offlineMode)
        {
            offlineMode = false;
            Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
        }
        _state = ConnectionState.Connecting;
        _connection = new Connection("127.0.0.1", Server.Port);
        return true;
    }

    /// <summary>The lobby's visible rooms, as the server last listed them.</summary>
    public static RoomInfo[] GetRoomList()
    {
        return _roomList;
    }

    public static Room room { get; private set; }

    public static bool inRoom
    {
        get { return room != null; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return room != null ? room.Players.ToArray() : new PhotonPlayer[0]; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return playerList.Where(p => !p.IsLocal).ToArray(); }
    }

    /// <summary>The player who controls the room's scene objects: offline this one, online the lowest ID.</summary>
    public static PhotonPlayer masterClient
    {
        get { return offlineMode ? player : _onlineRoom ? room.Players.OrderBy(p => p.ID).First() : null; }
    }

    public static bool isMasterClient
    {
        get { return offlineMode || (_onlineRoom && masterClient.IsLocal); }
    }

    /// <summary>Offline: enters a new room of this player alone and sends OnCreatedRoom and OnJoinedRoom. Online: asks the
    /// server, which answers with OnCreatedRoom and OnJoinedRoom, or OnPhotonCreateRoomFailed.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        roomOptions = roomOptions ?? new RoomOptions();
        if (offlineMode)
        {
            if (room != null)
            {
                Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
                return false;
            }
            player.ID = 1;
            room = new Room(roomName, roomOptions);
            room.Players.Add(player);
            SendMonoMessage("OnCreatedRoom");
            SendMonoMessage("OnJoinedRoom");
            return true;
        }
        return Operation("CreateRoom", "create", roomName, roomOptions.MaxPlayers, roomOptions.IsOpen, roomOptions.IsVisible,
            roomOptions.CustomRoomProperties, roomOptions.CustomRoomPropertiesForLobby, roomOptions.PlayerTtl);
    }

    /// <summary>Joins the named room; the server answers with OnJoinedRoom or OnPhotonJoinRoomFailed.</summary>
    public static bool JoinRoom(string roomName)
    {
        return Operation("JoinRoom", "join", roomName);
    }

    /// <summary>Joins a visible, open room that is not full and whose lobby properties hold the expected values (and whose
    /// size is expectedMaxPlayers unless 0); without one the server answers OnPhotonRandomJoinFailed.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return Operation("JoinRandomRoom", "random", expectedCustomRoomProperties, expectedMaxPlayers);
    }

    // A matchmaking request to the server, sent with this player's name and properties.
    private static bool Operation(string name, params object[] request)
    {
        if (_state != ConnectionState.Connected || room != null)
        {
            Debug.LogError(name + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        _connection.Send(request.Concat(new object[] { player.CustomProperties, player.NickName }).ToArray());
        return true;
    }

    /// <summary>Leaves the room and sends OnLeftRoom (offline at once, online when the server confirms).</summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room.");
            return false;
        }
        if (_onlineRoom)
        {
            _connection.Send("leave");
            return true;
        }
        room = null;
        SendMonoMessage("OnLeftRoom");
        return true;
    }

    /// <summary>Loads a scene. In an online room the message queue pauses until the scene is loaded, so that what the
    /// others instantiate arrives in the new scene.</summary>
    public static void LoadLevel(string levelName)
    {
        if (_onlineRoom)
        {
            isMessageQueueRunning = false;
            SceneManager.sceneLoaded += ResumeAfterLoad;
        }
        SceneManager.LoadScene(levelName);
    }

    private static void ResumeAfterLoad(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= ResumeAfterLoad;
        isMessageQueueRunning = true;
    }

    /// <summary>Instantiates the prefab registered under prefabName, owned by this player, and sends it
    /// OnPhotonInstantiate; in an online room every other client (also those joining later) makes its copy.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!connected || room == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        int views = prefab.GetComponentsInChildren<PhotonView>(true).Length;
        if (views == 0)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component.");
            return null;
        }
        int[] ids = Enumerable.Range(0, views).Select(i => AllocateViewId(player.ID)).ToArray();
        double timestamp = time;
        if (_onlineRoom)
        {
            SendEvent(0, 0, true, "inst", prefabName, position, rotation, group, data, ids, timestamp);
        }
        return Spawn(player, prefabName, position, rotation, group, data, ids, timestamp);
    }

    private static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data,
        int[] ids, double timestamp)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        // As PUN does, the prefab's views carry the ids and data while it is copied, so that Awake already sees them.
        for (int i = 0; i < views.Length; i++)
        {
            views[i].viewID = ids[i];
            views[i].ownerId = owner.ID;
            views[i].group = group;
            views[i].instantiationData = data;
        }
        GameObject copy = Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in views)
        {
            view.viewID = 0;
            view.ownerId = 0;
            view.instantiationData = null;
        }
        _instantiated.Add(new KeyValuePair<int, GameObject>(owner.ID, copy));
        copy.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(owner, timestamp, copy.GetComponent<PhotonView>()),
            SendMessageOptions.DontRequireReceiver);
        return copy;
    }

    // The next free id of the owner's range.
    private static int AllocateViewId(int ownerId)
    {
        int id;
        do
        {
            _lastViewId = _lastViewId % (MAX_VIEW_IDS - 1) + 1;
            id = (ownerId < 0 ? 0 : ownerId) * MAX_VIEW_IDS + _lastViewId;
        }
        while (PhotonView.Find(id) != null);
        return id;
    }

    /// <summary>Sends an event of the room: mode 0 to the others, 2 to the actor; cached events also reach the players who
    /// join later.</summary>
    internal static void SendEvent(int mode, int actor, bool cache, params object[] payload)
    {
        _connection.Send("send", mode, actor, cache, payload);
    }

    internal static void Send(params object[] message)
    {
        _connection.Send(message);
    }

    internal static bool OnlineRoom
    {
        get { return _onlineRoom; }
    }

    internal static void Reset()
    {
        _connection?.Close(true);
        _connection = null;
        _state = ConnectionState.Disconnected;
        isMessageQueueRunning = true;
        offlineMode = false;
        insideLobby = false;
        countOfPlayers = countOfRooms = 0;
        _roomList = new RoomInfo[0];
        _onlineRoom = false;
        _lastSerialize = 0;
        _instantiated.Clear();
        player = new PhotonPlayer(-1, true);
        room = null;
        _lastViewId = 0;
        PhotonView.Reset();
    }

    /// <summary>Each frame (the engine calls it): takes in what the server sent, then sends the owned views' streams.</summary>
    internal static void Service()
    {
        while (isMessageQueueRunning && _connection != null && _connection.Inbox.TryDequeue(out object[] message))
        {
            try
            {
                Handle(message);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
        if (_onlineRoom && isMessageQueueRunning && Time.unscaledTime - _lastSerialize >= 1f / SendRateOnSerialize)
        {
            _lastSerialize = Time.unscaledTime;
            double timestamp = time;
            object[] streams = PhotonView.Live().Where(v => v.isMine).Select(v => new object[] { v.viewID, v.Serialize(timestamp) })
                .Where(s => s[1] != null).ToArray<object>();
            if (streams.Length > 0)
            {
                SendEvent(0, 0, false, "ser", timestamp, streams);
            }
        }
    }

    private static void Handle(object[] message)
    {
        switch ((string)message[0])
        {
            case "_open":
                _helloAt = _clock.ElapsedMilliseconds;
                _connection.Send("hello", player.NickName);
                break;
            case "welcome":
                _ping = (int)(_clock.ElapsedMilliseconds - _helloAt);
                _serverOffset = (long)message[1] + _ping / 2 - _clock.ElapsedMilliseconds;
                _state = ConnectionState.Connected;
                SendMonoMessage("OnConnectedToPhoton");
                _connection.Send("lobby");
                break;
            case "lobby":
                insideLobby = true;
                SendMonoMessage("OnJoinedLobby");
                break;
            case "rooms":
                _roomList = ((object[])message[1]).Cast<object[]>().Select(r => new RoomInfo((string)r[0], (Hashtable)r[4])
                    { PlayerCount = (int)r[1], MaxPlayers = (byte)r[2], IsOpen = (bool)r[3], IsVisible = true }).ToArray();
                SendMonoMessage("OnReceivedRoomListUpdate");
                break;
            case "stats":
                countOfPlayers = (int)message[1];
                countOfRooms = (int)message[2];
                break;
            case "fail":
                string kind = (string)message[1];
                Debug.LogWarning(kind + " room failed: " + message[3]);
                object[] codeAndMsg = { (short)(int)message[2], message[3] };
                SendMonoMessage(kind == "create" ? "OnPhotonCreateRoomFailed" : kind == "join" ? "OnPhotonJoinRoomFailed" : "OnPhotonRandomJoinFailed", codeAndMsg);
                break;
            case "joined":
                insideLobby = false;
                room = new Room((string)message[2], new RoomOptions
                {
                    MaxPlayers = (byte)message[3], IsOpen = (bool)message[4], IsVisible = (bool)message[5], CustomRoomProperties = (Hashtable)message[6],
                    CustomRoomPropertiesForLobby = (string[])message[7]
                });
                player.ID = (int)message[8];
                foreach (object[] other in ((object[])message[9]).Cast<object[]>())
                {
                    room.Players.Add(Remote(other));
                }
                room.Players.Add(player);
                _onlineRoom = true;
                if ((bool)message[1])
                {
                    SendMonoMessage("OnCreatedRoom");
                }
                SendMonoMessage("OnJoinedRoom");
                break;
            case "came":
                PhotonPlayer newPlayer = Remote(new[] { message[1], message[2], message[3] });
                room.Players.Add(newPlayer);
                SendMonoMessage("OnPhotonPlayerConnected", newPlayer);
                break;
            case "gone":
                PhotonPlayer master = masterClient;
                PhotonPlayer gone = PhotonPlayer.Find((int)message[1]);
                room.Players.Remove(gone);
                DestroyInstantiated(gone.ID);
                SendMonoMessage("OnPhotonPlayerDisconnected", gone);
                if (masterClient != master)
                {
                    SendMonoMessage("OnMasterClientSwitched", masterClient);
                }
                break;
            case "left":
                LeftRoom();
                SendMonoMessage("OnLeftRoom");
                _connection.Send("lobby");
                break;
            case "roomprops":
                Room.Merge(room.CustomProperties, (Hashtable)message[1]);
                SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", message[1]);
                break;
            case "playerprops":
                PhotonPlayer changed = PhotonPlayer.Find((int)message[1]);
                Room.Merge(changed.CustomProperties, (Hashtable)message[2]);
                SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { changed, message[2] });
                break;
            case "nick":
                PhotonPlayer.Find((int)message[1]).NickName = (string)message[2];
                break;
            case "ev":
                OnEvent(PhotonPlayer.Find((int)message[1]) ?? new PhotonPlayer((int)message[1], false), (object[])message[2]);
                break;
            case "_closed":
                bool wasConnected = _state == ConnectionState.Connected;
                _connection = null;
                _state = ConnectionState.Disconnected;
                insideLobby = false;
                LeftRoom();
                if (wasConnected)
                {
                    SendMonoMessage("OnConnectionFail", DisconnectCause.DisconnectByServer);
                    SendMonoMessage("OnDisconnectedFromPhoton");
                }
                else
                {
                    Debug.LogWarning("Connect failed: no Photon server answers at 127.0.0.1:" + Server.Port + ".");
                    SendMonoMessage("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                }
                break;
        }
    }

    private static PhotonPlayer Remote(object[] actor)
    {
        var remote = new PhotonPlayer((int)actor[0], false) { NickName = (string)actor[1] };
        Room.Merge(remote.CustomProperties, (Hashtable)actor[2]);
        return remote;
    }

    // Leaving an online room, as PUN does: the objects instantiated in it go.
    private static void LeftRoom()
    {
        if (!_onlineRoom)
        {
            return;
        }
        _onlineRoom = false;
        DestroyInstantiated(null);
        room = null;
        player.ID = -1;
    }

    private static void DestroyInstantiated(int? owner)
    {
        foreach (var entry in _instantiated.Where(e => owner == null || e.Key == owner).ToList())
        {
            _instantiated.Remove(entry);
            if (entry.Value)
            {
                Object.Destroy(entry.Value);
            }
        }
    }

    private static void OnEvent(PhotonPlayer sender, object[] payload)
    {
        switch ((string)payload[0])
        {
            case "inst":
                Spawn(sender, (string)payload[1], (Vector3)payload[2], (Quaternion)payload[3], (byte)payload[4], (object[])payload[5], (int[])payload[6], (double)payload[7]);
                break;
            case "rpc":
                PhotonView target = PhotonView.Find((int)payload[1]);
                if (target == null)
                {
                    Debug.LogWarning("Received RPC \"" + payload[2] + "\" for viewID " + payload[1] + " but this PhotonView does not exist!");
                    break;
                }
                target.Execute((string)payload[2], (object[])payload[3], sender, (double)payload[4]);
                break;
            case "ser":
                foreach (object[] stream in ((object[])payload[2]).Cast<object[]>())
                {
                    PhotonView.Find((int)stream[0])?.Deserialize((object[])stream[1], sender, (double)payload[1]);
                }
                break;
        }
    }

    /// <summary>Calls the named callback, as PUN does, on every MonoBehaviour of the active objects that has it.</summary>
    internal static void SendMonoMessage(string methodName, object value = null)
    {
        foreach (UnityEngine.MonoBehaviour behaviour in Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            if (behaviour && Engine.HasMethod(behaviour, methodName))
            {
                if (value == null)
                {
                    Engine.Call(behaviour, methodName);
                }
                else
                {
                    Engine.Call(behaviour, methodName, value);
                }
            }
        }
    }
}
