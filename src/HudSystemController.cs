/*
 * Drives the in-battle HUD for the local player's vehicle. Start links the quit confirmation box
 * to leaving the battle. It shows the tournament panel only when the Photon room's custom
 * properties hold a true "tournament" value, then starts a coroutine that waits for GameMode to
 * expose a global player. Once that player's VehShip is cached and given a back-reference to this
 * controller, Update begins. Each frame it hides the aircraft HUD while the vehicle is dead or
 * landing and refreshes the missile highlighter. Other code calls the public methods to show the
 * mission result, the kill camera, or to leave.
 */
using System.Collections;
using UnityEngine;

public class HudSystemController : MonoBehaviour
{
    public UiPlayerAcircrafthud _hudAcircrafthud;
    public UiWinStatus _UiWinStatus;
    public MainMenuUiExitFromMessageBox _messageBoxExit;
    public UiKillCamera _killCamera;
    public HighlighterUi _missileHighlighter;
    public UiTournament _tournament;

    private VehShip _vehicle;


    void Start()
    {
        if (_messageBoxExit != null)
        {
            _messageBoxExit.OnQuitAcceptCustomAction = OnMessageLeaveFromGame;
        }

        bool tournamentMode = false;
        if (PhotonNetwork.room != null)
        {
            var room = PhotonNetwork.room.CustomProperties;
            // The ContainsKey check keeps a room without the key from throwing, and the cast
            // expects the stored value to be a bool.
            bool isTournament = (room.ContainsKey("tournament") && (bool)room["tournament"]);

            if (isTournament)
            {
                tournamentMode = true;
            }            
        }
        _tournament.gameObject.SetActive(tournamentMode);

        StartCoroutine(SearchPlayer());
    }

    IEnumerator SearchPlayer()
    {
        // Polls once per frame, so Update stays idle (vehicle null) until both GameMode and its
        // player exist.
        while (GameMode.instance == null || GameMode.instance.GlobalPlayer == null)
        {
            yield return null;
        }
        _vehicle = SafeGetComponent.GetComponentSafe<VehShip>(GameMode.instance.GlobalPlayer);
        _vehicle.HudSystem = this;
    }

    void Update()
    {
        if (_vehicle == null)
        {
            return;
        }

        var isDead = _vehicle.Vehicle_GetDeathStatus();
        var isLand = _vehicle.GetLandingProcess();

        bool isShow = !(isDead || isLand);
        // Checking activeSelf first means SetActive runs only when visibility actually changes.
        if (isShow != _hudAcircrafthud.gameObject.activeSelf)
        {
            _hudAcircrafthud.gameObject.SetActive(isShow);
        }

        UpdateHiglighters();
    }


    private void UpdateHiglighters()
    {
        if (_missileHighlighter != null)
        {
            // Lit only when a target is locked and the secondary reloading value for index 1 is at
            // least 1.0. For example, 0.5 keeps the highlighter off.
            _missileHighlighter.State = _vehicle.AnyTargetLocked() && _vehicle.Vehicle_GetSecondaryReloading(1) >= 1.0f;
        }
    }

    public void PlayWinEffect(MissionStatus status = MissionStatus.WIN)
    {
        _UiWinStatus.Show(status);
        _UiWinStatus.gameObject.SetActive(true);
    }
    public void HideWinEffect()
    {
        _UiWinStatus.gameObject.SetActive(false);
    }

    public void OnMessageLeaveFromGame()
    {
        var leaveGame = FindObjectOfType<LeaveBattleBehaviour>();
        if (leaveGame != null)
        {
            leaveGame.LeaveGame();
        }
    }

    /// <summary>
    /// Throws when no kill camera is assigned. When hiding, killerView is ignored.
    /// </summary>
    public void ShowKillCamera(bool isShow, PhotonView killerView)
    {
        if (_killCamera == null)
        {
            throw new System.NullReferenceException("no kill camera");
        }
        _killCamera.gameObject.SetActive(isShow);

        if (isShow)
        {
            _killCamera.SetKiller(killerView);
        }
    }    
}
