// The HQ raid and the skills: the raid tile on the play panel with the raid's manager, the raid level (the enemy HQ
// and its defenders' spawn points), and the skills page on the main panel with its get-points dialog, the skill
// system and the ads' campaign. The main panel's RaidStore button opens the raid's store.
using System.Collections.Generic;
using SpecialStore;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The raid level: the training battle's objects without its target, under GameModeRaid with the enemy HQ 1200 m
    /// ahead, the defenders' spawn points (ids 0-2 in the air over the HQ, 3-5 on the water before it) and the wave.
    /// </summary>
    private static void RegisterRaidLevel()
    {
        Engine.RegisterScene("04_Raid", () =>
        {
            var loader = Add("SceneLoader", null).AddComponent<SceneLoader>();
            Set(loader, "_scenesNames", new List<string> { "BattleGui", "04_Raid_enviroment" });
            TrainingBattle();
            var gameMode = Object.FindObjectOfType<GameMode>();
            gameMode.DefaulMode = RoundType.HQ_RAID;
            var raid = gameMode.gameObject.AddComponent<GameModeRaid>();

            var hq = Add("HQ", null, typeof(FireableObjects), typeof(Targetable), typeof(BoxCollider));
            hq.transform.position = new Vector3(0f, 0f, 1200f);
            hq.GetComponent<BoxCollider>().size = new Vector3(80f, 40f, 80f);
            raid.Stab = hq.GetComponent<FireableObjects>();

            // The map reaches past the HQ (the player flies outside it only for its time).
            Add("Scene", null, typeof(SceneBehaviour)).GetComponent<SceneBehaviour>().SceneSizes = new Vector3(1600f, 100f, 1600f);
            var points = Add("SpawnPoints", null, typeof(SpawnPointSystem)).transform;
            raid.SpawnPoints = new List<SpawnPoint>();
            for (int i = 0; i < 6; i++)
            {
                var point = Add("Point" + i, points).AddComponent<SpawnPoint>();
                point.Type = i < 3 ? SpawnPointType.AIR : SpawnPointType.WATER;
                point.transform.position = new Vector3(300f * (i % 3 - 1), i < 3 ? 150f : 0f, i < 3 ? 1100f : 800f);
                point.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                raid.SpawnPoints.Add(point);
            }

            var ui = Add("RaidUi", null, typeof(RectTransform)).AddComponent<UiGameMode>();
            ui._waveText = Add("Wave", ui.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            Engine.KeepEmpty(ui, "_startTimerText");
        });
        Engine.RegisterScene("04_Raid_enviroment", Environment);
    }

    /// <summary>The menu's raid tile and skills page (called by MenuScene).</summary>
    private static void RaidAndSkillScreens(Transform canvas)
    {
        Object.FindObjectOfType<LevelSystem>().LevelList.Add(new Level { _levelName = "04_Raid", _gameModes = new List<GameTypeMode> { GameTypeMode.RAID } });
        var manager = Add("HQRaid", null).AddComponent<HQRaid.HQRaidManager>();
        var tile = Add("Raid", canvas.Find("PlayGame"), typeof(RectTransform), typeof(Image), typeof(Button));
        var widget = tile.AddComponent<RaidPlayWidget>();
        widget.GameMode = GameTypeMode.RAID;
        Set(widget, "_timerText", Label(tile.transform, "Timer", ""));
        Set(widget, "_takeRewardTxt", Label(tile.transform, "TakeReward", "Take the reward"));
        Set(widget, "_progressTxt", Label(tile.transform, "Progress", ""));
        Set(widget, "_progressSlider", Add("Bar", tile.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>());
        Set(widget, "_lockIcon", Add("Lock", tile.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>());
        tile.transform.Find("Lock").gameObject.SetActive(false);
        Set(widget, "_rewardIconContainer", Add("RewardIcon", tile.transform, typeof(RectTransform), typeof(Image)));
        Set(manager, "_ticketsText", Label(tile.transform, "Tickets", ""));
        Engine.RegisterPrefab("RaidStore", EventStorePrefab);
        var store = Resources.Load<GameObject>("RaidStore");
        store.name = "RaidStore";
        Set(manager, "_storePrefab", store.GetComponent<EventSpecialStoreView>());
        MenuButton(canvas.Find("MainPanel"), "RaidStore", canvas.Find("MainPanel").GetComponent<MainMenuUiMainPanelBehaviour>().OnRaidStorePressed);
        Engine.KeepEmpty(widget, "_error", "_recordText");
        tile.GetComponent<Button>().onClick.AddListener(widget.PlayGame);

        if (!AdsBehaviour.Instance)
        {
            Add("Ads", null, typeof(AdsBehaviour), typeof(UnityAdsCamping));
        }
        var points = Add("SkillSystem", null, typeof(SkillSystem)).AddComponent<SkillSystemPointsCollector>();
        SkillsPage(canvas.Find("MainPanel"), points);
    }

    /// <summary>
    /// The skills page (hidden until its button opens it): one tile a skill with its icon, selection mark and level
    /// pips; the selected skill's icon, name, rank and description with the raise button; the points; the get-points
    /// dialog (watch an ad, cancel); and back.
    /// </summary>
    private static void SkillsPage(Transform main, SkillSystemPointsCollector points)
    {
        var page = Add("SkillsPage", main, typeof(RectTransform));
        MenuButton(main, "Skills", () => page.SetActive(true));
        var skills = page.AddComponent<SkillUIBehaviour>();
        foreach (var id in new[] { "armor", "firepower", "agility" })
        {
            var item = Add(id, page.transform, typeof(RectTransform), typeof(Button)).AddComponent<SkillItemUI>();
            item.Id = id;
            item.SkillIcon = Add("Icon", item.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            item.Selected = Add("Selected", item.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            item.Selected.gameObject.SetActive(false);
            item.SkillLevelConroller = Add("Level", item.transform, typeof(RectTransform)).AddComponent<SkillLevelUI>();
            item.SkillLevelConroller.Rects = new List<RectTransform>();
            for (int i = 1; i <= Resources.Load<SkillBase>("Skills/" + id)._maxLevel; i++)
            {
                item.SkillLevelConroller.Rects.Add((RectTransform)Add("Pip" + i, item.SkillLevelConroller.transform, typeof(RectTransform), typeof(Image)).transform);
            }
            item.GetComponent<Button>().onClick.AddListener(item.Select);
        }
        skills.SkillIcon = Add("Icon", page.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        skills.SkillName = Label(page.transform, "Name", "");
        skills.SkillRank = Label(page.transform, "Rank", "");
        skills.SkillDescription = Label(page.transform, "Description", "");
        skills.IncreseButton = MenuButton(page.transform, "Raise", skills.IncreseSelectedSkill);
        skills.IncreseSkillAudio = new AudioClip { name = "SkillUp" };
        Set(points, "_pointsText", Label(page.transform, "Points", ""));

        var dialog = Add("PointsDialog", page.transform, typeof(RectTransform)).AddComponent<BE.UISkillPointsGet>();
        dialog.Dialog = Add("Dialog", dialog.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        MenuButton(dialog.Dialog.transform, "WatchAd", dialog.ShowAds);
        MenuButton(dialog.Dialog.transform, "Cancel", dialog.OnButtonCancel);
        MenuButton(page.transform, "GetPoints", dialog._Show);
        MenuButton(page.transform, "Back", () => page.SetActive(false));
        dialog.gameObject.SetActive(false);
        page.SetActive(false);
    }
}
