/*
 * Signs the player in to Google Play Games, binds the Play id to the player on the game server,
 * and keeps progress in sync with one saved-game file in the Play cloud. Init sets up Play Games
 * with saved games and, unless the player turned sign-in off, starts authentication; a successful
 * sign-in sends the Play id to the server through SetFacebookId. If the server accepts it, the
 * cloud save is opened and read; if another player already holds that id, that player's profile is
 * fetched and the player picks which progress to keep. Choosing progress other than the device's
 * rewrites the player id or the local data and then quits the app. Uploads happen on some scene
 * changes, and only after a completed read has set _saveIsAvailable.
 */
using System;
using System.Collections;
using I2.Loc;
using DraviBex.Localization;
using DraviBex.ServerClientUtils;
using DraviBex.ServerLogClient;
using DraviBex.SharedLogicBase;
using DraviBex.SharedLogicClient;
using DraviBex.UI;
using DraviBex.UniversalSerializer;
using S;
using UnityDI;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayLogin : MonoBehaviour
{
    /// <summary>
    /// Prefix for the key built by ExpKey; joined with the enum name it gives "Currency.EXP" for
    /// CurrencyType.EXP.
    /// </summary>
    private const string CURRENCY_SAVE_PREFIX = "Currency.";
    /// <summary>
    /// Raised on connect, on disconnect and on each authentication result; it starts as an empty
    /// delegate, so it can be invoked without a null check.
    /// </summary>
    public Action OnChangeState = () => { };
    private readonly ModernWarplanes.SavedDataUtils _savedDataUtils = new ModernWarplanes.SavedDataUtils();

    /// <summary>
    /// PlayerPrefs flag that is set true by sign-out or a failed sign-in, so Init skips the
    /// automatic connect on later launches.
    /// </summary>
    private const string SocialDisabled = "GooglePlayDisabled";
    /// <summary>
    /// The one saved-game name that LoadCloudData and SaveDataToCloud both open, so reads and
    /// writes go to the same slot.
    /// </summary>
    private const string AutosaveFilename = "ModernWarplanesAutosave";
    /// <summary>
    /// Set only once the cloud bytes were read and no device-versus-cloud choice is open;
    /// SaveDataToCloud returns early while it is false.
    /// </summary>
    private bool _saveIsAvailable;
    private bool _forcedSave;

    [Dependency]
    private RequestQueue _requestQueue;
    [Dependency]
    private CommandProcessor _commandProcessor;
    [Dependency]
    private ILocalization _localizationData;
    

    /// <summary>
    /// Points to the most recent instance to run Awake; that object is kept across scene loads.
    /// </summary>
    public static GooglePlayLogin Instance { get; private set; }

    private void Awake()
    {
        // BuildUp fills the [Dependency] fields from the container before any method here uses
        // them.
        ContainerHolder.Container.BuildUp(this);
        Instance = this;

        gameObject.hideFlags = HideFlags.HideInInspector;
        // Keeping the object across loads keeps the activeSceneChanged handler alive, so
        // scene-driven uploads go on firing.
        DontDestroyOnLoad(gameObject);
    }

    public static string ExpKey
    {
        get
        {
            return CURRENCY_SAVE_PREFIX + CurrencyType.EXP;
        }
    }

    /// <summary>
    /// Sign-in starts with the game, once the object that carries this is set up.
    /// </summary>
    private void Start()
    {
        Init();
    }

    void OnDestroy()
    {
        // activeSceneChanged is a static event; removing the handler stops it from being called on
        // a destroyed object.
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManagerOnActiveSceneChanged;
    }

    public void Init()
    {
        // EnableSavedGames is needed for the SavedGame client that LoadCloudData and
        // SaveDataToCloud open.
        var builder = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
                    .EnableSavedGames().Build();

        GooglePlayGames.PlayGamesPlatform.InitializeInstance(builder);
        // Activate makes Play Games the active Social platform, so Social.localUser in
        // WaitForLocalUserAndLogin goes through it.
        GooglePlayGames.PlayGamesPlatform.Activate();

       

        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManagerOnActiveSceneChanged;

        // Connects on its own unless SocialDisabled was stored as true by a sign-out or a failed
        // sign-in.
        if (!PlayerPrefsExtended.GetBool(SocialDisabled))
        {
            OnConnectButtonTrigered();
        }
    }


    public void OnConnectButtonTrigered()
    {
        // Clearing the flag first means a manual connect turns automatic sign-in back on for later
        // launches.
        PlayerPrefsExtended.SetBool(SocialDisabled, false);

        StartCoroutine(WaitForLocalUserAndLogin());
        // This fires before authentication ends; the Authenticate callback raises it a second time
        // with the result.
        OnChangeState();
    }

    public void OnDisconnectButtonTrigered()
    {
        // Sign-out also stores SocialDisabled, so the next launch does not sign in again.
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        PlayerPrefsExtended.SetBool(SocialDisabled, true);
        OnChangeState();
    }

    public IEnumerator WaitForLocalUserAndLogin()
    {
        // Checks once per frame until a PlayerName component exists in the loaded scenes; only
        // then does authentication start.
        while (FindObjectOfType<PlayerName>() == null)
        {
            yield return null;
        }
        // The callback gets a success flag and a message; the message is used only for the failure
        // log.
        Social.localUser.Authenticate((bool success, string result) =>
        {
            if (success)
            {
                if (Social.localUser != null)
                {
                    Debug.Log("Google play identifier: " + Social.localUser.id);
                }
                ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: ActionConnectionResultReceived: Connected");

                // On success the Play id goes to the server first; the cloud save is loaded only
                // from that request's response chain.
                SetFacebookId();
                // The in-game name is replaced with the Play user name.
                SharedLogicCommand.PlayerIdentityModule.ChangeNameBySocialNetwork(Social.localUser.userName);
            }
            else
            {
                GenericMessageBoxScreen.Show(new GenericMessageBoxDef
                {
                    Caption = ScriptLocalization.Get("WARNING"),
                    Description = ScriptLocalization.Get("GPSConnectionFailed2"),
                    ButtonAAction = () =>
                    {
                    },
                    ButtonALabel = ScriptLocalization.Get("OK")
                });

                ServerLog.LogInfo("SaveSystem", string.Format("GooglePlaySave: Can't login: {0}", result));
                // Storing true stops Init from retrying on the next launch;
                // OnConnectButtonTrigered clears it again.
                PlayerPrefsExtended.SetBool(SocialDisabled, true);
            }
            OnChangeState();
        });
    }

    private void SceneManagerOnActiveSceneChanged(UnityEngine.SceneManagement.Scene from, UnityEngine.SceneManagement.Scene to)
    {
        // Uploads when the active scene becomes "Loduot" unless it came straight from "Preloader";
        // SaveDataToCloud still returns early until _saveIsAvailable is set.
        if (to.name == "Loduot" && from.name != "Preloader")
        {
            SaveDataToCloud();
        }
    }

    private void LoadCloudData()
    {
        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: LoadCloudData");

        var savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        // The true argument prefetches both versions' bytes when there is a conflict, so
        // ConflictCallback gets originalData and unmergedData to compare.
        savedGameClient.OpenWithManualConflictResolution(AutosaveFilename,
            GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            true, ConflictCallback,
            (status, game) => OnCloudDataLoaded(status, game));
    }

    /// <summary>
    /// When the cloud holds two versions, the one with more experience is kept; on a tie the
    /// original wins. If parsing fails, it is logged and the original is kept.
    /// </summary>
    public void ConflictCallback(GooglePlayGames.BasicApi.SavedGame.IConflictResolver resolver, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata original,
        byte[] originalData, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: ConflictCallback");
        try
        {
            // Both versions are parsed as PlayerPrefsData, the same type OnCloudDataBytesLoaded
            // reads from this file.
            var originalSave = Serializer.Deserialize<DraviBex.PlayerPrefsUtils.PlayerPrefsData>(originalData);
            var unmergedSave = Serializer.Deserialize<DraviBex.PlayerPrefsUtils.PlayerPrefsData>(unmergedData);

            var originalExp = ModernWarplanes.SavedDataUtils.GetExpFromSave(originalSave);
            var unmergedExp = ModernWarplanes.SavedDataUtils.GetExpFromSave(unmergedSave);

            // Example: original 1200 exp against unmerged 800 keeps original; 800 against 1200
            // keeps unmerged.
            if (originalExp >= unmergedExp)
            {
                resolver.ChooseMetadata(original);
            }
            else
            {
                resolver.ChooseMetadata(unmerged);
            }

        }
        catch (Exception e)
        {
            ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: something went wrong in ConflictCallback " + e.Message + " " + e.StackTrace);
            resolver.ChooseMetadata(original);
        }
    }

    public void OnCloudDataLoaded(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
    {
        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: OnCloudDataLoaded " + status);
        // Any status other than Success is only logged, and _saveIsAvailable keeps its value, so
        // uploads stay off if they were off.
        if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
        {
            var savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
            // Reading the bytes is a second asynchronous step; its result goes to
            // OnCloudDataBytesLoaded.
            savedGameClient.ReadBinaryData(game, OnCloudDataBytesLoaded);
        }
        else
        {
            ServerLog.LogInfo("SaveSystem", "GooglePlayLogin:  can't LOAD cloud data: " + status);
        }
    }

    /// <summary>
    /// Runs after cloud bytes are read. Null data leaves _saveIsAvailable false, so saving stays off;
    /// empty data is a save never written, so saving starts. The player is asked only when the cloud
    /// has strictly more experience.
    /// </summary>
    private void OnCloudDataBytesLoaded(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus savedGameRequestStatus, byte[] bytes)
    {
        try
        {
            if (bytes == null)
            {
                ServerLog.LogError("SaveSystem", "GooglePlayLogin: cloud returned null instead of save bytes");
                return;
            }

            if (bytes.Length == 0)
            {
                ServerLog.LogError("SaveSystem", "GooglePlayLogin: cloud returned 0 bytes instead of save");
                _saveIsAvailable = true;
                return;
            }

            // A parse error drops to the catch below, which logs it and leaves _saveIsAvailable
            // unchanged.
            var prefsData = Serializer.Deserialize<DraviBex.PlayerPrefsUtils.PlayerPrefsData>(bytes);
            ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: Loaded user state.");

            var savedExp = ModernWarplanes.SavedDataUtils.GetExpFromSave(prefsData);
            var localExp = ModernWarplanes.SavedDataUtils.GetDevicePlayerExp();
            ServerLog.LogInfo("SaveSystem", string.Format("GooglePlayLogin: localExp: {0} cloudExp: {1}", localExp, savedExp));
            // Example: cloud 900 and device 500 opens the dialog; cloud 500 and device 900, or
            // both 900, turns saving on at once, so the next upload replaces the cloud copy with
            // device progress.
            if (savedExp > localExp)
            {
                ServerLog.LogInfo("SaveSystem", string.Format("GooglePlayLogin: you have {0} exp on your device and {1} exp in cloud. What progress do you want to use?", localExp, savedExp));

                GenericMessageBoxScreen.Show(
                new GenericMessageBoxDef
                {
                    Caption = ScriptLocalization.Get("SaveConflictCaption"),
                    Description = string.Format(ScriptLocalization.Get("SaveConflictCloudVsDevice"), localExp, savedExp),
                    ButtonALabel = ScriptLocalization.Get("SaveConflictChoseDevice"),
                    ButtonAAction = () =>
                    {
                        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: chosen DEVICE progress");
                        // Keeping device progress turns saving on and uploads at once, which
                        // overwrites the cloud copy with the device profile.
                        _forcedSave = true;
                        _saveIsAvailable = true;
                        SaveDataToCloud();
                    },
                    ButtonBLabel = ScriptLocalization.Get("SaveConflictChoseCloud"),
                    ButtonBAction = () =>
                    {
                        // The current shared-logic state is taken as a UserProfile before the
                        // cloud data is written over the local data.
                        var sharedLogicLocal = UnityDI.ContainerHolder.Container.Resolve<ISharedLogic>();
                        var userProfileLocal = Serializer.Deserialize<UserProfile>(sharedLogicLocal.SerializedState);

                        // Не менять Id пользователя
                        var originalRequestId = _requestQueue.PlayerId;

                        DraviBex.PlayerPrefsUtils.PlayerPrefsLoader.DataToLegacyPlayerPrefs(prefsData);

                        // Восстановить Id
                        _requestQueue.PlayerId = originalRequestId;

                        // The profile to upload is built from the legacy local data just written,
                        // with the earlier userProfileLocal passed in.
                        var userProfile = ModernWarplanes.SavedDataUtils.ConstructUserProfileFromLegacyLocalSave(userProfileLocal);

                        // Пытаемся не применять команды к профилю перезаписанному сейвом из облака
                        _commandProcessor.WipeCommandsLogAndRequestsInQueue();
                        // The block lasts until the app restarts, which the dialog below brings
                        // about by quitting.
                        _commandProcessor.BlockedUntilGameRestart = true;

                        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: chosen CLOUD progress");
                        // The restart prompt appears only after the backend replace calls back;
                        // _saveIsAvailable stays false on this path, so no upload can overwrite
                        // the cloud copy before the quit.
                        ModernWarplanes.SavedDataUtils.ReplaceUserProfileOnBackend(userProfile, () =>
                        {
                            // Freezing the queue stops any further requests between the backend
                            // replace and the quit.
                            _requestQueue.Freeze();
                            GenericMessageBoxScreen.Show(
                                new GenericMessageBoxDef
                                {
                                    Caption = ScriptLocalization.Get("SaveConflictRestart"),
                                    Description = ScriptLocalization.Get("SaveConflictRestartDescription"),
                                    ButtonALabel = ScriptLocalization.Get("SaveConflictOK"),
                                    ButtonAAction = () =>
                                    {
                                        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: DEBUG RELOAD APPLICATION! (FOR APPLYING GOOGLE CLOUD SAVE)");

                                        // The app quits instead of reloading in place, so the
                                        // replaced data is used only after a new start.
                                        Application.Quit();
                                    }
                                });
                        });
                    },
                });
            }
            else
            {
                // When the cloud is not ahead, device progress is kept without asking and uploads
                // are turned on.
                _saveIsAvailable = true;
            }
        }
        catch (Exception e)
        {
            ServerLog.LogError("SaveSystem", string.Format("GooglePlayLogin: Can't process OnCloudDataBytesLoaded() : " + e.Message + " " + e.StackTrace));
        }
    }

    /// <summary>
    /// Writes the profile to the saved game, as the copy of the PlayerPrefs that the cloud load reads.
    /// Nothing is written until the cloud save has been read without a conflict left open.
    /// </summary>
    public void SaveDataToCloud()
    {
        if (!_saveIsAvailable)
        {
            ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: SaveDataToCloud: save is not available");
            return;
        }
        var savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        // Opens the same file with the same data source and ConflictCallback as LoadCloudData, so
        // a conflict met while saving is also settled by experience.
        savedGameClient.OpenWithManualConflictResolution(AutosaveFilename,
            GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            true, ConflictCallback,
            (status, game) =>
            {
                if (status != GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                {
                    ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: can't SAVE cloud data: " + status);
                    return;
                }
                // The save is built from the profile as it is when the file opens, not when the
                // upload was asked for.
                var save = _savedDataUtils.GetSaveFromProfile();
                var update = new GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder()
                    .WithUpdatedDescription("Exp: " + ModernWarplanes.SavedDataUtils.GetExpFromSave(save)).Build();
                // The commit result is only logged; a failed commit changes no flag.
                savedGameClient.CommitUpdate(game, update, Serializer.Serialize(save),
                    (commitStatus, committed) => ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: saved to cloud: " + commitStatus));
            });
    }

    /// <summary>
    /// Вызывается при входе в систему в Google Play и сохранении id 
    /// </summary>
    private void SetFacebookId()
    {
        ServerLog.LogInfo("SaveSystem", "GooglePlaySave: SetFacebookId");
        // The queue is resolved from the container again, replacing the injected value.
        _requestQueue = UnityDI.ContainerHolder.Container.Resolve<RequestQueue>();
        // Пытаемся записать facebook id в профиль на сервере (после этого можно будет определить, что в облаке есть профиль с таким facebook id). 
        _requestQueue.SendRequest("SetFacebookId",
            new Request
            {
                SetFacebookIdRequest = new SetFacebookIdRequest
                {
                    FacebookId = FacebookId
                }
            }, OnSetFacebookResponse);
    }

    /// <summary>
    /// Player id the server returns when the Play id is already bound to another player;
    /// UseFacebookProgress switches requests to it.
    /// </summary>
    private Guid _facebookConnectedPlayerId;
    /// <summary>
    /// Experience of that other player's profile, shown in the conflict dialog against the device
    /// experience.
    /// </summary>
    private int facebookProgressExp;

    private void OnSetFacebookResponse(Response response, DataCollection collection)
    {
        ServerLog.LogInfo("SaveSystem", "GooglePlaySave: OnSetFacebookResponse");
        var bytes = collection.Data;
        // Success means the Play id is now bound to the current player, so the cloud save is
        // loaded next.
        var resp = Serializer.Deserialize<SetFacebookIdResponse>(bytes);
        if (resp.Success)
        {
            ServerLog.LogInfo("SaveSystem", "GooglePlaySave: Facebook set id done");
            LoadCloudData();
        }
        else
        {
            // Otherwise the other player's id is kept, and that player's profile is requested with
            // the same Play id.
            _facebookConnectedPlayerId = new Guid(resp.NewPlayerId);

                _requestQueue.SendRequest("GetProfileByFacebookId",
                    new Request
                    {
                        GetProfileByFacebookIdRequest = new GetProfileByFacebookIdRequest
                        {
                            FacebookId = FacebookId
                        }
                    }, OnProfileByFacebookIdReceived);
        }
    }

    private void OnProfileByFacebookIdReceived(Response response, DataCollection dataCollection)
    {
        var bytes = dataCollection.Data;
        var receivedResp = Serializer.Deserialize<GetProfileByFacebookIdResponse>(bytes);

        // Any result other than SUCCESS binds the Play id to the current player by force and moves
        // on to the cloud load.
        if (receivedResp.ResultCode != GetProfileByFacebookIdCode.SUCCESS)
        {
            ServerLog.LogInfo("SaveSystem", "Get profile by facebook result: " + receivedResp.ResultCode);
            ReplaceFacebookIdWithCurrentUserFacebookId();
            return;
        }
        var cloudUserProfile = Serializer.Deserialize<UserProfile>(receivedResp.Profile);
        facebookProgressExp = ModernWarplanes.SavedDataUtils.GetExpFromUserProfile(cloudUserProfile);

        // Если у нас и на устройстве и в облаке одинаковое количество опыта, то игнорируем
        if (facebookProgressExp == ModernWarplanes.SavedDataUtils.GetDevicePlayerExp())
        {
            ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: ignore progress with absolutely the same experience");
            ReplaceFacebookIdWithCurrentUserFacebookId();
            return;
        }

        ServerLog.LogInfo("SaveSystem", "OnProfileByFacebookIdReceived resp: " + receivedResp.ResultCode + " googleId: " + receivedResp.FacebookId);

        // Unlike OnCloudDataBytesLoaded, any difference asks the player: device 300 against server
        // 100 still opens the dialog, while 300 against 300 returned above. Keeping the device
        // rebinds the id and loads the cloud save; choosing the server progress switches player id
        // and quits.
        GenericMessageBoxScreen.Show(
            new GenericMessageBoxDef
            {
                Caption = ScriptLocalization.Get("SaveConflictCaption"),
                Description = string.Format(ScriptLocalization.Get("SaveConflictCloudVsDevice"), ModernWarplanes.SavedDataUtils.GetDevicePlayerExp(), facebookProgressExp),
                ButtonALabel = _localizationData.Get("SaveConflictChoseDevice"),
                ButtonAAction = ReplaceFacebookIdWithCurrentUserFacebookId,
                ButtonBLabel = _localizationData.Get("SaveConflictChoseCloud"),
                ButtonBAction = UseFacebookProgress,
                AutoHide = true
            });
    }


    private void ReplaceFacebookIdWithCurrentUserFacebookId()
    {
        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: ReplaceFacebookIdWithCurrentUserFacebookId()");
        // Sends the same request as SetFacebookId with Forced set; the response is ignored.
        _requestQueue.SendRequest("SetFacebookId",
            new Request
            {
                SetFacebookIdRequest = new SetFacebookIdRequest
                {
                    FacebookId = FacebookId,
                    Forced = true
                }
            }, (response, collection) => { });
        // LoadCloudData starts at once and does not wait for that response.
        LoadCloudData();
    }

    private void UseFacebookProgress()
    {
        ServerLog.LogInfo("SaveSystem", "GooglePlayLogin: UseFacebookProgress()");
    // Requests now go out as the player that already holds this Play id, and commands queued for
    // the old player are dropped.
    _requestQueue.PlayerId = _facebookConnectedPlayerId;
    _commandProcessor.WipeCommandsLogAndRequestsInQueue();

        // No cloud save is read on this path, so _saveIsAvailable stays false and nothing is
        // uploaded before the quit.
        GenericMessageBoxScreen.Show(
        new GenericMessageBoxDef
        {
            Caption = ScriptLocalization.Get("SaveConflictRestart"),
            Description = ScriptLocalization.Get("SaveConflictRestartDescription"),
            ButtonALabel = ScriptLocalization.Get("SaveConflictOK"),

            ButtonAAction = () => { Application.Quit(); }
        });
    }

    private string FacebookId
    {
        get
        {
            // In the editor a fixed string is returned instead of the Social user id.
            if (!Application.isEditor)
            {
                return Social.localUser.id;
            }
            else
            {
                return "MyDebugId";
            }
        }
    }
}
