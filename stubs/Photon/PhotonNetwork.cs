// Stand-in for Photon PUN's PhotonNetwork: offline mode (a room of this player alone), Instantiate of registered
// prefabs, the callbacks sent by name to the scene's MonoBehaviours; the client of a server is a later step.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    /// <summary>View ids per player: a player's views are numbered from its ID times this.</summary>
    public const int MAX_VIEW_IDS = 1000;

    private static int _lastViewId;

    /// <summary>While false, incoming messages wait in the queue instead of reaching the game's objects.</summary>
    public static bool isMessageQueueRunning { get; set; } = true;

    /// <summary>In offline mode rooms, Instantiate and RPCs run on this machine only; there is no server.</summary>
    public static bool offlineMode { get; set; }

    /// <summary>The local player; its ID is -1 until it enters a room.</summary>
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1, true);

    /// <summary>The name that the other players in a room see for this player.</summary>
    public static string playerName
    {
        get { return player.NickName; }
        set { player.NickName = value; }
    }

    /// <summary>The round trip to the server in ms; offline there is no server, so 0.</summary>
    public static int GetPing()
    {
        return 0;
    }

    public static bool connected
    {
        get { return offlineMode; }
    }

    /// <summary>Players and rooms on the server (its app stats); without a server there are none.</summary>
    public static int countOfPlayers
    {
        get { return 0; }
    }

    public static int countOfRooms
    {
        get { return 0; }
    }

    /// <summary>Connects to the game's server. The client of the stand-in server is a later step: none answers yet.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        Debug.LogError("Connect failed: no Photon server answers (game version " + gameVersion + ").");
        return false;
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

    public static PhotonPlayer masterClient
    {
        get { return offlineMode ? player : null; }
    }

    public static bool isMasterClient
    {
        get { return offlineMode; }
    }

    /// <summary>Offline: enters a new room of this player alone and sends OnCreatedRoom and OnJoinedRoom.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!offlineMode)
        {
            Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        if (room != null)
        {
            Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
            return false;
        }
        player.ID = 1;
        room = new Room(roomName, roomOptions ?? new RoomOptions());
        room.Players.Add(player);
        SendMonoMessage("OnCreatedRoom");
        SendMonoMessage("OnJoinedRoom");
        return true;
    }

    /// <summary>Offline: leaves the room at once and sends OnLeftRoom.</summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room.");
            return false;
        }
        room = null;
        SendMonoMessage("OnLeftRoom");
        return true;
    }

    /// <summary>Loads a scene; the caller resumes the message queue when it is ready.</summary>
    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    /// <summary>Instantiates the prefab registered under prefabName, owned by this player, and sends it OnPhotonInstantiate.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!connected || room == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component.");
            return null;
        }
        // As PUN does, the prefab's views carry the ids and data while it is copied, so that Awake already sees them.
        foreach (PhotonView view in views)
        {
            view.viewID = AllocateViewId(player.ID);
            view.ownerId = player.ID;
            view.group = group;
            view.instantiationData = data;
        }
        GameObject copy = Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in views)
        {
            view.viewID = 0;
            view.ownerId = 0;
            view.instantiationData = null;
        }
        copy.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(player, Time.time, copy.GetComponent<PhotonView>()),
            SendMessageOptions.DontRequireReceiver);
        return copy;
    }

    // The next free id of the owner's range (scene views: owner 0).
    internal static int AllocateViewId(int ownerId)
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

    internal static void Reset()
    {
        isMessageQueueRunning = true;
        offlineMode = false;
        player = new PhotonPlayer(-1, true);
        room = null;
        _lastViewId = 0;
        PhotonView.Reset();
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
