/*
 * Drives the panel for creating a custom online match. Awake looks up the state, hangar, level
 * system and loading box in the scene. Start fills the map selector with enabled levels that
 * support online play and the round selector with the deathmatch and team deathmatch types, picks
 * defaults and proposes a random room name. OnMapChanged keeps the map preview in step with the
 * selector, and OnTryStartGame turns the chosen values into a create-match request and shows the
 * loading box.
 */
using Events;
using DraviBex.ServerShared;
using I2.Loc;
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiCreateGame : MainMenuUiPanelBase {

    MainMenuUiLoadingBoxBehaviour _loadingBox;
    MainMenuUiState _uiStateBehaviour;
    Hangar _photonMainMenu;
    LevelSystem _levelSystem;


    public InputField ServerName;
    public InputField Password;

    public ArrowButton RoundTypeButton;
    public ArrowButton GameMapButton;

    public Toggle _tournamentEnabledToggle;
    public Toggle _tournamentOptionToggle;
    public Image MapIcon;

    void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
        _photonMainMenu = FindObjectOfType<Hangar>();
        _levelSystem = FindObjectOfType<LevelSystem>();
        _loadingBox = FindObjectOfType<MainMenuUiLoadingBoxBehaviour>();
    }

    void Start()
    {
        // Hooked up before the map list is filled and the first map is selected below.
        GameMapButton.OnContenChanged = OnMapChanged;

        GameMapButton.Content = new List<ArrowButtonContent>();
        GameMapButton.Content.Clear();
        foreach (Level levelItem in _levelSystem.LevelList)
        {
            bool available = false;
            // Only the first ONLINE entry is looked at, and the level counts only if it is also
            // enabled, so modes [OFFLINE, ONLINE] with _isEnabled false leave it out.
            foreach (GameTypeMode mode in levelItem._gameModes)
            {
                if (mode == GameTypeMode.ONLINE)
                {

                    if (levelItem._isEnabled)
                    {
                        available = true;
                    }

                    break;
                }

            }
            if (available)
            {
                GameMapButton.Content.Add(new ArrowButtonContent()
                {
                    Name = levelItem._levelName,
                    DisplayName = levelItem.LocalizedName
                });
            }
        }

        RoundTypeButton.Content = new List<ArrowButtonContent>();
        RoundTypeButton.Content.Clear();
        // Enum.GetNames gives names in order of their values, so SelectLast below picks whichever
        // of the two kept types has the higher value.
        foreach (var roundMode in Enum.GetNames(typeof(RoundType)))
        {
            if (roundMode == RoundType.BB_DEATHMATCH.ToString() || roundMode == RoundType.BB_TEAMDEATHMATCH.ToString())
            {
                RoundTypeButton.Content.Add(new ArrowButtonContent()
                {
                    Name = roundMode,
                    DisplayName = ScriptLocalization.Get(roundMode)
                });
            }
        }
        
        RoundTypeButton.SelectLast();
        GameMapButton.SelectFirst();

        ServerName.text = _photonMainMenu.GenerateRandomRoomName();
        
    }

    
    public void OnMapChanged(ArrowButtonContent content)
    {
        Sprite mapIconSprite = null;
        foreach (var level in _levelSystem.LevelList)
        {
            if (level._levelName == content.Name)
                mapIconSprite = level._mapSplash;
        }

        if (MapIcon != null)
        {
            MapIcon.sprite = mapIconSprite;
        }
    }

    
    public override void ReturnBack()
    {

        base.ReturnBack();
    }

    public void OnTryStartGame()
    {
        string roundType = RoundTypeButton.GetSelectedContent().Name;
        string gameMap = GameMapButton.GetSelectedContent().Name;
        string serverName = ServerName.text;
        string password = Password.text;
        bool tournamentEnabled = _tournamentEnabledToggle.isOn;
        // Round names other than the two checked below keep the default 1.
        int roundTypeInt = 1;
        if (roundType == "BB_DEATHMATCH")
        {
            roundTypeInt = 1;
        }
        if(roundType == "BB_TEAMDEATHMATCH")
        {
            roundTypeInt = 2;
        }

        // The loadout sent with the match always comes from MainMenuUiTournament's default
        // aircraft, gun and missiles.
        _photonMainMenu.CreateMatch(roundTypeInt, gameMap, serverName, password, tournamentEnabled,
            MainMenuUiTournament.DefaultAicraft, MainMenuUiTournament.DefaultGun,
            MainMenuUiTournament.DefaultMissiles);
        if (_loadingBox != null)
        {
            _loadingBox.StateLoading(true);
        }
    }

    public void OnServerNameEntered()
    { }

    public void OnPasswordEntered()
    { }
}
