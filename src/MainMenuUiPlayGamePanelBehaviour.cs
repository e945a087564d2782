/*
 * Runs the play-game panel: it shows live Photon player and room counts each frame and turns a
 * chosen MainMenuUiPlayGameItem into a hangar launch call plus the loading box. Every launch path
 * shows the loading box even when no Hangar was found in the scene. The raid path also shows a
 * random localized hint from HQRaidData. Going back, by button or by Escape, switches the UI state
 * to the main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameInput;

public class MainMenuUiPlayGamePanelBehaviour : MainMenuUiPanelBase
{
    public Action<GameTypeMode> onGameModeSelected;

    public Text _onlineText;
    public Text _battlesText;

    public Hangar _hangarController;

    private MainMenuUiState _uiStateBehaviour;
    private LegionStateMachine _stateMachine;
    private MainMenuUiLoadingBoxBehaviour _loadingBox;

    private void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
        // Overwrites any Hangar assigned in the Inspector with the one found in the scene, which
        // may be null.
        _hangarController = FindObjectOfType<Hangar>();
        _loadingBox = FindObjectOfType<MainMenuUiLoadingBoxBehaviour>();
    }

    void Update()
    {
        _onlineText.text = "Online: <color=white>" + PhotonNetwork.countOfPlayers.ToString() + "</color>";
        _battlesText.text = "Battles: <color=white>" + PhotonNetwork.countOfRooms.ToString() + "</color>";
    }

    public void PlaySelectedGame(MainMenuUiPlayGameItem game)
    {
        // Listeners hear the mode before launch, including modes such as RADAR that have no case
        // below and so launch nothing.
        if (onGameModeSelected != null)
        {
            onGameModeSelected(game.GameMode);
        }

        switch (game.GameMode)
        {
            case GameTypeMode.SURVIVAL:

                PlaySurvival();

                break;

            case GameTypeMode.ONLINE:

                PlayOnline();

                break;

            case GameTypeMode.TDM:

                PlayOnlineTDM();

                break;

            case GameTypeMode.TUTORIAL:

                PlayTutorial();

                break;

            case GameTypeMode.RAID:
                PlayRaid();

                break;
            default:

                break;
        }
    }

    public void PlayTutorial()
    {
        if (_hangarController != null)
        {
            _hangarController.PlayTutorialGame();
        }

        _loadingBox.StateLoading(true);
    }

    public void PlaySurvival()
    {
        if (_hangarController != null)
        {
            _hangarController.PlaySutvivalGame();
        }

        _loadingBox.StateLoading(true);
    }

    public void PlayRaid()
    {
        if (_hangarController != null)
        {
            _hangarController.PlayRaidGame();
        }

        _loadingBox.StateLoading(true);

        // Random.Range with int bounds excludes the maximum, so the index stays inside the list.
        // An empty list shows no message.
        if (HQRaid.HQRaidData.instance.loadingHelpKeys.Count > 0)
        {
            _loadingBox.ShowMessage(I2.Loc.ScriptLocalization.Get(HQRaid.HQRaidData.instance.loadingHelpKeys[UnityEngine.Random.Range(0, HQRaid.HQRaidData.instance.loadingHelpKeys.Count)]));
        }
    }

    public void PlayOnlineTDM()
    {
        if (_hangarController != null)
        {
            _hangarController.QuickNetworkGameTDM();
        }

        _loadingBox.StateLoading(true);
    }

    public void PlayOnline()
    {
        if (_hangarController != null)
        {
            _hangarController.QuickNetworkGame();
        }

        _loadingBox.StateLoading(true);
    }

    public override void ReturnBack()
    {
        base.ReturnBack();

        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu);
    }

    /// <summary>
    /// Escape acts like the back button, after the base handling runs.
    /// </summary>
    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();

        ReturnBack();
    }
}
