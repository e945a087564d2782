/*
 * Sets up and tears down the local player's Photon battle session. Awake stores a static instance
 * and enables Photon offline mode when configured. Start either creates a hidden, closed room for
 * the training level or treats the room as already joined, and OnJoinedRoom spawns the player
 * once. When a SceneLoader exists, spawning waits for the next scene load. Spawning packs the
 * loadout's five items into serialized data sent with PhotonNetwork.Instantiate at a GameMode
 * respawn point. The _playerWantsToLeave flag decides whether a no-connection box appears and
 * which quit reason is tracked before MainMenu loads.
 */
using ExitGames.Client.Photon;
using DraviBex.UI;
using DraviBex.UniversalSerializer;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class bBPhotonGame : Photon.MonoBehaviour
{
	// Ustawienia:
	public static string PlayerPrefabName = "Falcon_plr";
	public string DevelopementVersion = "dev";
	public bool[]	 LeaderBoardActive = new bool[2];

	// Inne:
	public static bBPhotonGame instance;
	public UIMatchLeaders LeadPanel;
    public bool OfflineMode;
    /// <summary>
    /// Set by EndGame when in a room and by Kick. Ban and dropped connections leave it false, so
    /// OnLeftRoom and OnDisconnectedFromPhoton show the no-connection box and Exit tracks
    /// "Disconnect".
    /// </summary>
    private bool _playerWantsToLeave;
	SceneLoader _sceneLoader;
	/// <summary>
	/// Guards OnJoinedRoom so the player is spawned at most once per object.
	/// </summary>
	bool PlayerWasCreated;

	#region --- mono behaviour ---
	public void Awake()
	{
		_sceneLoader = FindObjectOfType<SceneLoader>();
		// Each Awake overwrites the static reference, so the most recent instance is the one
		// static callers see.
		instance = this;
		// A battle set up to run offline plays in Photon's offline mode: its room, instantiation and RPCs stay local.
		if (OfflineMode)
		{
			PhotonNetwork.offlineMode = true;
		}
    }

	void Start()
	{
		// For the training level, the room is created with a null name, hidden and closed, with up
		// to 16 players. Its properties hold the loaded level name, serverIdx 0, prop 1 and diff
		// -1, and those four keys are exposed to the lobby.
		if(SceneManager.GetActiveScene().name == Utilities.TrainingLevelName)
        {
            Debug.Log("OnJoinedLobby");
            int startDifficulty = -1;
            string[] keys = { "level", "serverIdx", "prop", "diff" };
            string myLevel = Application.loadedLevelName;
            Hashtable tRoomProps = new Hashtable { { "level", myLevel }, { "serverIdx", 0 }, { "prop", 1 }, { "diff", startDifficulty } };
            RoomOptions roomOptions = new RoomOptions() { IsVisible = false, IsOpen = false, MaxPlayers = 16, CustomRoomProperties = tRoomProps, CustomRoomPropertiesForLobby = keys };

            PhotonNetwork.CreateRoom(null, roomOptions, TypedLobby.Default);
            // Called directly when the room is made at once (offline) as well as by Photon; the
            // PlayerWasCreated flag keeps the player from being spawned twice.
            if (PhotonNetwork.inRoom)
                OnJoinedRoom();
            return;
		}
        else
        {
            // Other scenes create no room here and go straight to the spawn path.
            OnJoinedRoom();
        }
	}
	void CreatePlayer()
	{
		// With a SceneLoader, spawning waits for the next sceneLoaded event. The handler removes
		// itself after one call, and OnDestroy removes it too, so a destroyed object is never
		// called back.
		if(_sceneLoader != null)
		{
			SceneManager.sceneLoaded += this.LoadPlayerOnScene;
		}
		else // простая сцена
		{
			InstantiatePlayer();
		}
	}
	void OnDestroy()
	{
		SceneManager.sceneLoaded -= this.LoadPlayerOnScene;
	}
	void LoadPlayerOnScene(Scene scene, LoadSceneMode mode)
	{
		InstantiatePlayer();
		SceneManager.sceneLoaded -= this.LoadPlayerOnScene;
	}
	#endregion

	#region --- создание игрока: ---
	public static void InstantiatePlayer()
	{
        InstantiatePlayerWithParams(
		BB_LodoutData.instance.ship,
		BB_LodoutData.instance.primaryWeapon,
		BB_LodoutData.instance.secondaryWeapon,
		BB_LodoutData.instance.shipMaterial,
		BB_LodoutData.instance.ability);
	}

	public static void InstantiatePlayerWithParams(
		GameObject Ship,
		GameObject Weapons,
		GameObject Missiles,
		GameObject Material,
		GameObject Ability)
	{
        // Without a ship nothing is spawned, while OnJoinedRoom still marks the player as created.
        if (Ship == null)
        {
            return;
        }
        var plane = SafeGetComponent.GetComponentSafe<BB_Item>(Ship);
        // Each item's level falls back to 1 when the object has no BB_Item or the inventory has no
        // entry for its id. For example, a plane whose id is not in the inventory spawns at level
        // 1.
        int planeLevel = 1;
        if (plane != null)
        {
            InventoryItem playerItem = BB_LodoutData.instance.inventory.GetPlayerItem( plane.itemId );
            planeLevel = playerItem != null ? playerItem.level : 1;
        }
        var planeInfo = new VehShip.ItemInfo(
        objectName: Ship.name,
        databaseIdentifier: plane != null ? plane.itemId : null,
        level: planeLevel
        );

        BB_Item primaryWeapons = null;
        if (Weapons != null)
        {
            primaryWeapons = SafeGetComponent.GetComponentSafe<BB_Item>(Weapons);
        }
        int primaryLevel = 1;
        if (primaryWeapons != null)
        {
            InventoryItem playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(primaryWeapons.itemId);
            primaryLevel = playerItem != null ? playerItem.level : 1;
        }
        var primaryWeaponsInfo = new VehShip.ItemInfo(
        objectName: Weapons != null ? Weapons.name : null,
        databaseIdentifier: primaryWeapons != null ? primaryWeapons.itemId : null,
        level: primaryLevel
        );

        BB_Item secondaryWeapons = null;
        if (Missiles != null)
        {
            secondaryWeapons = SafeGetComponent.GetComponentSafe<BB_Item>(Missiles);
        }
        int secondaryLevel = 1;
        if (secondaryWeapons != null)
        {
            InventoryItem playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(secondaryWeapons.itemId);
            secondaryLevel = playerItem != null ? playerItem.level : 1;
        }
        var secondaryWeaponInfo = new VehShip.ItemInfo(
        objectName: Missiles != null ? Missiles.name : null,
        databaseIdentifier: secondaryWeapons != null ? secondaryWeapons.itemId : null,
        level: secondaryLevel
        );

        BB_Item skin = null;
        if (Material != null)
        {
            skin = SafeGetComponent.GetComponentSafe<BB_Item>(Material);
        }
        int skinLevel = 1;
        if (skin != null)
        {
            InventoryItem playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(skin.itemId);
            skinLevel = playerItem != null ? playerItem.level : 1;
        }
        var skinInfo = new VehShip.ItemInfo(
        objectName: Material != null ? Material.name : null,
        databaseIdentifier: skin != null ? skin.itemId : null,
        level: skinLevel
        );

        var trap = SafeGetComponent.GetComponentSafe<BB_Item>(Ability);
        int trapLevel = 1;
        // Unlike the other four items, a missing ability component gives an empty string rather
        // than null as the database identifier.
        string trapItemId = trap != null ? trap.itemId : string.Empty;
        if (trap != null)
        {
            InventoryItem playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(trap.itemId);
            trapLevel = playerItem != null ? playerItem.level : 1;

        }
        var trapInfo = new VehShip.ItemInfo(
        objectName: Ability != null ? Ability.name : null,
        databaseIdentifier: trapItemId,
        level: trapLevel
        );

        var playerRow = new VehShip.VehShipInstantiationData()
        {
            plane = planeInfo,
            primary = primaryWeaponsInfo,
            secondary = secondaryWeaponInfo,
            planeMaterial = skinInfo,
            trap = trapInfo
        };

        // The whole loadout travels as bytes in the single element of Photon's instantiation data
        // array.
        byte[] playerSerialized = Serializer.Serialize(playerRow);

        Transform newPoint = GameMode.instance.GetRepawnPoint();

        PhotonNetwork.Instantiate(PlayerPrefabName, newPoint.position, Quaternion.identity, 0, new object[] { playerSerialized });

	}
	#endregion

	#region --- Photon: ---
	void OnJoinedRoom()
	{
        if (!PlayerWasCreated)
		{
			Debug.Log("OnJoinedRoom");
			// Photon dispatches incoming messages only while the queue runs, so it is switched on
			// before the player is created.
			PhotonNetwork.isMessageQueueRunning = true;
			CreatePlayer(); 
			PlayerWasCreated = true;
		}
	}

    void OnApplicationPause(bool pause)
    {
        // In the editor, pausing does nothing. On devices, a pause leaves the room through Kick,
        // which marks the leave as wanted, so no error box follows.
        if (Application.isEditor)
        {
            return;
        }

        if (pause)
        {
            Kick();
        }
    }

    public void OnJoinRandomRoom()
    {
        Debug.Log("OnJoinRandomRoom");
    }

    /// <summary>
    /// Drops any pending spawn-on-load handler, then waits for the room to clear before exiting.
    /// The no-connection box appears only when leaving was not requested.
    /// </summary>
    public void OnLeftRoom()
    {
        if (_sceneLoader != null)
        {
            SceneManager.sceneLoaded -= this.LoadPlayerOnScene;
        }
        Debug.Log("OnLeftRoom (local)");
        StartCoroutine(MoveToLobbyScene());


        if (!_playerWantsToLeave)
        {
            GenericMessageBoxScreen.Show(
                    new GenericMessageBoxDef()
                    {
                        Caption = I2.Loc.ScriptLocalization.Get("no_connection_caption"),
                        Description = I2.Loc.ScriptLocalization.Get("no_connection_description"),
                        ButtonALabel = I2.Loc.ScriptLocalization.Get("OK"),
                        ButtonAAction = () => { return; }
                    }
                );
        }
    }

    private IEnumerator MoveToLobbyScene()
    {
        Debug.Log("MoveToLobbyScene");

        // Yields one frame per check until Photon reports no room.
        while (PhotonNetwork.room != null)
        {
            yield return 0;
        }

        Exit();
    }

    public void OnMasterClientSwitched(PhotonPlayer player)
	{
        Debug.Log("OnMasterClientSwitched: " + player);

        if (PhotonNetwork.connected)
        {
            // Only while connected, sends one chat RPC to the new master client and one to all
            // players.
            photonView.RPC("SendChatMessage", PhotonNetwork.masterClient, "Hi master! From:" + PhotonNetwork.player);
            photonView.RPC("SendChatMessage", PhotonTargets.All, "WE GOT A NEW MASTER: " + player + "==" + PhotonNetwork.masterClient + " From:" + PhotonNetwork.player);
        }
	}

    public void OnDisconnectedFromPhoton()
    {
        // Disconnect callbacks are ignored in offline mode.
        if (PhotonNetwork.offlineMode)
        {
            return;
        }

        Debug.Log("OnDisconnectedFromPhoton");

        // Unlike OnLeftRoom, this exits at once without waiting for the room to clear.
        Exit();

        if (!_playerWantsToLeave)
        {
            GenericMessageBoxScreen.Show(
                new GenericMessageBoxDef()
                {
                    Caption = I2.Loc.ScriptLocalization.Get("no_connection_caption"),
                    Description = I2.Loc.ScriptLocalization.Get("no_connection_description"),
                    ButtonALabel = I2.Loc.ScriptLocalization.Get("OK"),
                    ButtonAAction = () => { return; }
                }
            );
        }
    }

    public void EndGame()
    {
        // Inside a room, leaving is marked as wanted and the exit runs from OnLeftRoom. Outside a
        // room it exits immediately with the flag unchanged, so that case is tracked as
        // "Disconnect" unless the flag was already set.
        if (PhotonNetwork.room != null)
        {
            _playerWantsToLeave = true;
            PhotonNetwork.LeaveRoom(true);
        }
        else
        {
            Exit();
        }
    }

    public void Kick()
    {
        _playerWantsToLeave = true;
        PhotonNetwork.LeaveRoom(true);
    }

    public void Ban()
    {
        PhotonNetwork.LeaveRoom(true);
    }

    void Exit()
    {
        // The reason reflects the flag at the moment of exit: "Quit_to_menu" when leaving was
        // requested, otherwise "Disconnect".
        if (_playerWantsToLeave)
        {
            TrackQuit("Quit_to_menu");
        }
        else
        {
            TrackQuit("Disconnect");
        }

        if (BB_PlayerInfo.instance != null)
        {
            BB_PlayerInfo.instance._needToresetProfile = true;
        }

        Application.LoadLevel("MainMenu");
    }
    #endregion

    private void TrackQuit(string reason)
    {
        // Nothing is tracked while the match start timestamp is 0, for example when no match start
        // was recorded.
        if (AnalyticsHelpers.MatchStartTimeStamp != 0)
        {
            AnalyticsHelpers.TrackQuitFromBattle(reason);
        }
    }
}
