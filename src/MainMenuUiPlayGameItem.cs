/*
 * Backs a main menu button that starts one game mode. It refuses online-style modes while a cheat
 * flag is set, records battle-start analytics, and hands itself to the play panel, which
 * dispatches on GameMode. Start fills in the survival record from the statistic tracker. Update
 * keeps networked mode buttons disabled until Photon is connected and not in offline mode. The
 * message box and menu state are found in the scene on first use and then cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiPlayGameItem : MonoBehaviour
{
    public GameTypeMode GameMode;
    public Text _recordText;
    public Text _error;

    private MainMenuUiMessageBox _messageBox;
    private MainMenuUiState _menuState;

    protected Button _button;
    protected StatisticTracker _statTracker;
    protected MainMenuUiPlayGamePanelBehaviour _panelBehaviour;

    public virtual void PlayGame() 
    {
        // Survival skips both cheat checks, so it stays playable after a detection.
        if(GameMode != GameTypeMode.SURVIVAL)
        {
            if (AntiCheat.CheatDetected)
            {
                messageBox.ShowMessageBox("CHEAT DETECTED", "CHEAT DETECTION, GAME WILL DISABLE ONLINE MODE FOREVER", MainMenuUiMessageBoxType.Message);
                return;
            }

            if (AntiCheat._speedHackDetected)
            {
                messageBox.ShowMessageBox("SPEED HACK CHEAT", "SPEED HACK DETECTION, DISABLE YOUR SPEEDHACK FOR PLAY IN ONLINE MODE", MainMenuUiMessageBoxType.Message);
                return;
            }
        }

        // Must be set before SendAnalyticsBattleStart, which reads the mode back from
        // AnalyticsHelpers.
        AnalyticsHelpers.CurrentGameMode = GameMode;
        SendAnalyticsBattleStart();

        _panelBehaviour.PlaySelectedGame(this);
    }

    public void CustomGames()
    {
        menuState.ChangeState(MainMenuUiState.UserInterfaceState.CustomGames);
    }

    public MainMenuUiMessageBox messageBox
    {
        get
        {
            if (_messageBox == null)
            {
                _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
            }

            return _messageBox;
        }
    }

    public MainMenuUiState menuState
    {
        get
        {
            if (_menuState == null)
            {
                _menuState = FindObjectOfType<MainMenuUiState>();
            }

            return _menuState;
        }
    }

    protected virtual void Awake()
    {
        // Cached here for Update, which toggles its interactable state.
        _button = SafeGetComponent.GetComponentSafe<Button>(gameObject);
    }

    protected virtual void Start()
    {
        _statTracker = FindObjectOfType<StatisticTracker>();
        _panelBehaviour = FindObjectOfType<MainMenuUiPlayGamePanelBehaviour>();

        switch (GameMode)
        {
            case GameTypeMode.SURVIVAL:

                // Survival buttons show the stored value of the tracker's Survival label. Other
                // modes leave _recordText unchanged.
                StatisticLabel survivalLabel = _statTracker.GetLabel("Survival");

                _recordText.text = survivalLabel._value.ToString();

                break;

            default:

                break;
        }
    }

    protected virtual void Update()
    {
        // Checked every frame so these buttons follow connection changes. _error, when assigned,
        // is shown exactly while the button is disabled.
        if (GameMode == GameTypeMode.ONLINE || GameMode == GameTypeMode.TDM || GameMode == GameTypeMode.RADAR)
        {
            bool isInteractable = PhotonNetwork.connected && !PhotonNetwork.offlineMode;
            _button.interactable = isInteractable;

            if (_error != null)
            {
                _error.gameObject.SetActive(!isInteractable);
            }
        }
    }

    protected virtual void SendAnalyticsBattleStart()
    {
        var gameMode = AnalyticsHelpers.CurrentGameMode;
        var SessionNumber = AnalyticsHelpers.SessionNumber;

        // GetPlayerData returns a tuple of rank id, best plane and bestKD, which are passed on to
        // the battle start event.
        var playerData = AnalyticsHelpers.GetPlayerData();
        var rankID = playerData.Item1;
        var bestPlane = playerData.Item2;
        var bestKD = playerData.Item3;

        var level = BB_PlayerInfo.instance.playerLevel.ToString();

        Analytic.BattleStart(rankID, gameMode.ToString(), SessionNumber.ToString(), bestPlane, bestKD, level);

        // After the event, the battle counter is increased and the menu change and match start are
        // stamped with the same Time.time.
        AnalyticsHelpers.AddBattle();
        AnalyticsHelpers.ChangeMenu(MainMenuUiState.UserInterfaceState.Battle, Time.time);
        AnalyticsHelpers.MatchStartTimeStamp = Time.time;
    }
}
