// The online part of the scene table: the menu's Photon connection, the play panel's online items, the custom games
// screen (create a room; find and join rooms) and the online battle levels.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The online maps: battle levels for deathmatch and team deathmatch.</summary>
    private static readonly string[] OnlineLevels = { "04_Ocean", "05_Islands" };

    /// <summary>The online levels and the room browser's row.</summary>
    private static void RegisterOnline()
    {
        foreach (var level in OnlineLevels)
        {
            Engine.RegisterScene(level, OnlineBattle);
        }
        Engine.RegisterPrefab("ServerItem", ServerItemPrefab);
    }

    /// <summary>The training battle's objects without its target, online, with four spawn points round the middle.</summary>
    private static void OnlineBattle()
    {
        var loader = Add("SceneLoader", null).AddComponent<SceneLoader>();
        Set(loader, "_scenesNames", new List<string> { "BattleGui" });
        TrainingBattle();
        Object.FindObjectOfType<bBPhotonGame>().OfflineMode = false;
        var points = Add("SpawnPoints", null, typeof(SpawnPointSystem)).transform;
        for (var i = 0; i < 4; i++)
        {
            SurvivalSpawnPoint(points, SpawnPointType.PLAYER, Quaternion.Euler(0f, 90f * i, 0f) * new Vector3(0f, 150f, -400f), 90f * i);
        }
    }

    /// <summary>
    /// The menu's online part: the Photon connection (it reconnects while disconnected and, once connected, has the
    /// object BB_PlayerInfo load the network profile), the online maps, the play panel's quick play and custom games
    /// items, and the custom games screen.
    /// </summary>
    private static void OnlineMenu(Transform canvas, List<MainMenuUiPanel> panels)
    {
        Object.FindObjectOfType<BB_PlayerInfo>().gameObject.name = "BB_PlayerInfo";
        Engine.KeepEmpty(Add("PhotonConnection", null).AddComponent<bBPhotonConnection>(), "playerInfo", "mainMenuController");
        var levels = Object.FindObjectOfType<LevelSystem>().LevelList;
        foreach (var level in OnlineLevels)
        {
            levels.Add(new Level
            {
                _levelName = level, _gameModes = new List<GameTypeMode> { GameTypeMode.ONLINE, GameTypeMode.TDM },
                _mapSplash = Resources.Load<Sprite>("Maps/" + level), _serverImage = Resources.Load<Sprite>("Servers/" + level)
            });
        }

        var play = panels.Find(p => p.panelType == MainMenuUiState.UserInterfaceState.PlayGame).Panel.transform;
        PlayItem(play, "Deathmatch", GameTypeMode.ONLINE);
        PlayItem(play, "TeamDeathmatch", GameTypeMode.TDM);
        var customItem = PlayItem(play, "CustomGames", GameTypeMode.ONLINE);
        customItem.GetComponent<Button>().onClick.RemoveAllListeners();
        customItem.GetComponent<Button>().onClick.AddListener(customItem.CustomGames);

        var custom = Add("CustomGames", canvas, typeof(RectTransform)).AddComponent<MainMenuUiCustomGames>();
        MenuButton(custom.transform, "CreateTab", custom.ShowCreateGame);
        MenuButton(custom.transform, "FindTab", custom.ShowFindGames);
        MenuButton(custom.transform, "Back", custom.ReturnBack);
        custom._createPage = CreateGamePage(custom.transform);
        TournamentScreens(custom._createPage.GetComponent<MainMenuUiCreateGame>());
        custom._findPage = FindGamesPage(custom);
        custom._findPage.SetActive(false);
        panels.Add(Panel(custom.gameObject, MainMenuUiState.UserInterfaceState.CustomGames));
    }

    /// <summary>The create-game page: round and map arrows, the map's picture, name, password, tournament, start.</summary>
    private static GameObject CreateGamePage(Transform parent)
    {
        var page = Add("Create", parent, typeof(RectTransform)).AddComponent<MainMenuUiCreateGame>();
        page.RoundTypeButton = Arrows(page.transform, "RoundType");
        page.GameMapButton = Arrows(page.transform, "Map");
        page.MapIcon = Add("MapIcon", page.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        page.ServerName = Field(page.transform, "ServerName");
        page.Password = Field(page.transform, "Password");
        page._tournamentEnabledToggle = Add("Tournament", page.transform, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>();
        page._tournamentOptionToggle = Add("TournamentOptions", page.transform, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>();
        MenuButton(page.transform, "Start", page.OnTryStartGame);
        return page.gameObject;
    }

    /// <summary>
    /// The find-games page: the room list, the search mode toggle (a name search in place of the filters), refresh,
    /// and the password that a locked room asks for.
    /// </summary>
    private static GameObject FindGamesPage(MainMenuUiCustomGames custom)
    {
        var find = Add("Find", custom.transform, typeof(RectTransform)).AddComponent<MainMenuUiFindGames>();
        find.ScrollItem = Resources.Load<GameObject>("ServerItem");
        find.ScrollContent = (RectTransform)Add("List", find.transform, typeof(RectTransform)).transform;
        var search = Add("Search", find.transform, typeof(RectTransform));
        Set(find, "_searchInput", Field(search.transform, "Input"));
        Set(find, "_filterParent", Add("Filters", find.transform, typeof(RectTransform)).transform);
        search.SetActive(false);
        Add("SearchMode", find.transform, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(find.UseSearch);
        MenuButton(find.transform, "Refresh", find.UpdateServerList);
        custom._password = Field(find.transform, "Password");
        return find.gameObject;
    }

    /// <summary>A room row: name, map, round, players, the map's picture and the lock; a click joins.</summary>
    private static GameObject ServerItemPrefab()
    {
        var row = Add("ServerItem", null, typeof(RectTransform), typeof(Image), typeof(Button)).AddComponent<FindGamesServerItem>();
        OwnParts(row, typeof(Text), typeof(Image));
        row.GetComponent<Button>().onClick.AddListener(row.TryJoin);
        return row.gameObject;
    }

    private static ArrowButton Arrows(Transform parent, string name)
    {
        var arrows = Add(name, parent, typeof(RectTransform)).AddComponent<ArrowButton>();
        arrows._label = Label(arrows.transform, "Label", "");
        MenuButton(arrows.transform, "Left", arrows.Previous);
        MenuButton(arrows.transform, "Right", arrows.Next);
        return arrows;
    }

    private static InputField Field(Transform parent, string name)
    {
        return Add(name, parent, typeof(RectTransform), typeof(InputField)).GetComponent<InputField>();
    }
}
