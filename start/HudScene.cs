// The battle's gui scene, loaded beside each battle level: the HUD on one root, and the menu's preloader scene that
// leaving a battle goes to.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The aircraft HUD's task list (missions: start/MissionScenes.cs); unset, the list is a blank one.</summary>
    static partial void HudTaskList(UiPlayerAcircrafthud hud);

    /// <summary>The HUD's prefabs, and the menu's preloader scene: it carries the menu loading and goes on to the menu.</summary>
    private static void RegisterHud()
    {
        Engine.RegisterPrefab("HudMark", HudMarkPrefab);
        Engine.RegisterPrefab("LeaderRow", LeaderRowPrefab);
        Engine.RegisterPrefab(bBPhotonGame.PlayerPrefabName, () => DisconnectIcon(PlayerPlanePrefab()));
        RegisterOnline();
        Engine.RegisterScene(Utilities.MainMenuPreloaderLevelName, () =>
        {
            Add("LoadingMenu", null, typeof(LoadingMenu));
            SceneManager.LoadScene(Utilities.MainMenuLevelName);
        });
    }

    /// <summary>
    /// The HUD: the HudSystemController with the aircraft HUD, the win banner, the kill camera, the exit box (opened by
    /// the Exit button or the back button), the missile lock highlight, the tournament score and the target markers;
    /// the LeaveBattleBehaviour that the exit and the missions' end go through.
    /// </summary>
    private static void BattleGuiScene()
    {
        var hud = Add("Hud", null, typeof(RectTransform), typeof(LeaveBattleBehaviour));
        var system = hud.AddComponent<HudSystemController>();

        var aircraft = Add("AircraftHud", hud.transform, typeof(RectTransform)).AddComponent<UiPlayerAcircrafthud>();
        OwnParts(aircraft, typeof(Text), typeof(Image), typeof(UiReloadingWidget), typeof(MainMenuUiKillEffect));
        OwnParts(aircraft.MissilesReloading, typeof(Text), typeof(Image));
        OwnParts(aircraft.AbilityReloading, typeof(Text), typeof(Image));
        OwnParts(aircraft._killEffect, typeof(Text), typeof(Animator));
        aircraft.MissileWarningText.gameObject.SetActive(false);
        aircraft._killEffect.gameObject.SetActive(false);
        aircraft.AltirudeWarningText.text = "Pull up";
        aircraft.OutOfMapWarningText.text = "Return to the battle area: {0} s";
        // The missile warning's icon flashes; the aircraft HUD stays at most 1920 wide on a wider screen.
        Add("Icon", aircraft.MissileWarningText.transform, typeof(RectTransform), typeof(Image)).AddComponent<ImageColorFlashing>();
        Set(aircraft.gameObject.AddComponent<LimitWidth>(), "_rectTransform", aircraft.transform);
        HudTaskList(aircraft);
        system._hudAcircrafthud = aircraft;

        system._UiWinStatus = Add("WinStatus", hud.transform, typeof(RectTransform)).AddComponent<UiWinStatus>();
        OwnParts(system._UiWinStatus, typeof(Text));
        system._UiWinStatus.gameObject.SetActive(false);

        system._killCamera = Add("KillCamera", hud.transform, typeof(RectTransform)).AddComponent<UiKillCamera>();
        OwnParts(system._killCamera, typeof(Text), typeof(Image));
        system._killCamera.gameObject.SetActive(false);

        var exit = Add("ExitBox", hud.transform, typeof(RectTransform)).AddComponent<MainMenuUiExitFromMessageBox>();
        exit._box = Add("Box", exit.transform, typeof(RectTransform), typeof(Image));
        exit._acceptButton = Add("Accept", exit._box.transform, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        exit._cancelButton = Add("Cancel", exit._box.transform, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        MenuButton(hud.transform, "Exit", () => exit._box.SetActive(true));
        system._messageBoxExit = exit;

        system._missileHighlighter = Add("MissileHighlighter", hud.transform, typeof(RectTransform)).AddComponent<HighlighterUi>();
        OwnParts(system._missileHighlighter, typeof(Animator));
        system._tournament = Add("Tournament", hud.transform, typeof(RectTransform)).AddComponent<UiTournament>();
        OwnParts(system._tournament, typeof(Text));

        var markers = Add("Markers", hud.transform, typeof(RectTransform)).AddComponent<bl_HudManager>();
        Set(markers, "_hudMark", Resources.Load<GameObject>("HudMark").GetComponent<HudMark>());
        Engine.KeepEmpty(markers, "LocalPlayer");
    }

    /// <summary>The disconnect icon: a player's plane carries its monitor, whose sprite the HUD marker shows while no data comes.</summary>
    private static GameObject DisconnectIcon(GameObject plane)
    {
        var monitor = plane.AddComponent<DisconnectStatusMonitor>();
        Set(monitor, "_disconnectSprite", Resources.Load<Sprite>("Hud/Disconnected"));
        Set(monitor, "_iconColor", Color.gray);
        return plane;
    }

    /// <summary>A target marker: its icon, name and distance.</summary>
    private static GameObject HudMarkPrefab()
    {
        var mark = Add("HudMark", null, typeof(RectTransform)).AddComponent<HudMark>();
        Set(mark, "_img", Add("Icon", mark.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>());
        Set(mark, "_label", Add("Label", mark.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        Set(mark, "_distance", Add("Distance", mark.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        return mark.gameObject;
    }

    /// <summary>One row of the match leaders board.</summary>
    private static GameObject LeaderRowPrefab()
    {
        var row = Add("LeaderRow", null, typeof(RectTransform)).AddComponent<UIMatchPlayerLead>();
        OwnParts(row, typeof(Text));
        return row.gameObject;
    }

    /// <summary>
    /// The level's part of the HUD: the match leaders board that bBPhotonGame names (its LeadPanel), for deathmatch one
    /// list and for team deathmatch one per team, shown while its Show toggle is on.
    /// </summary>
    private static void LeadersBoard()
    {
        var leaders = Add("Leaders", null, typeof(RectTransform)).AddComponent<UIMatchLeaders>();
        leaders.DMLeads = Add("DM", leaders.transform, typeof(RectTransform));
        leaders.UILeadersGrid = Add("Grid", leaders.DMLeads.transform, typeof(RectTransform));
        leaders.TDMLeads = Add("TDM", leaders.transform, typeof(RectTransform));
        leaders.UITDMLeadersGrid = new[]
        {
            Add("TeamA", leaders.TDMLeads.transform, typeof(RectTransform)), Add("TeamB", leaders.TDMLeads.transform, typeof(RectTransform))
        };
        leaders.UILeadersPrefab = leaders.UITDMLeadersPrefab = Resources.Load<GameObject>("LeaderRow");
        leaders.PlayerCount = Add("PlayerCount", leaders.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        leaders.LeadersList = new List<GameObject>();
        leaders.DMLeads.SetActive(false);
        leaders.TDMLeads.SetActive(false);
        Add("Show", leaders.transform, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(leaders.ActivateLeads);
        leaders.gameObject.AddComponent<MatchLeadersBoard>()._leaders = leaders;
    }
}
