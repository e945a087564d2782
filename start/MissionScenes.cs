// The missions' levels: the training mission and the army battle, and the missions' radio dialogue.
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The training mission over the training battle: the player starts on the flying carrier, takes off (hint 0), flies
    /// through three navigation points (hint 1), then sinks two warships that appear (hint 2).
    /// </summary>
    static partial void TrainingMission()
    {
        var skat = MissionBasics();
        var training = Add("Mission", null).AddComponent<MissionTraining>();
        Engine.KeepEmpty(training, "_uiTaskList", "_playerAircraftHud");
        training._skat = skat;
        training._skatLandingPoint = skat._landingPoint;
        training._way1 = Way("NavPoint", null, new Vector3(0f, 150f, -600f), new Vector3(150f, 160f, 0f), new Vector3(0f, 150f, 600f));
        training._returnWay = Way("ReturnPoint", null);
        training._trainingWarship = new List<BoatAritifitialInteligence>
        {
            Unit("EnemyBoat", "Warship1", new Vector3(-60f, 0f, 1100f), 180f, false).GetComponent<BoatAritifitialInteligence>(),
            Unit("EnemyBoat", "Warship2", new Vector3(60f, 0f, 1200f), 180f, false).GetComponent<BoatAritifitialInteligence>()
        };
        var tutorial = Add("Tutorial", null, typeof(RectTransform)).AddComponent<UiTurotial>();
        tutorial._tutorialPanel = new List<RectTransform>();
        foreach (var hint in new[] { "TakeOff", "NavPoints", "Ships" })
        {
            var panel = Add(hint, tutorial.transform, typeof(RectTransform));
            Label(panel.transform, "Text", ScriptLocalization.Get("Tutorial/" + hint));
            panel.SetActive(false);
            tutorial._tutorialPanel.Add((RectTransform)panel.transform);
        }
        Set(training, "_tutorial", tutorial);
        MissionDialogue();
    }

    /// <summary>The survival level's mission: its radio dialogue (it also ends the round when the player lands).</summary>
    static partial void SurvivalMission()
    {
        Engine.KeepEmpty(Add("Mission", null).AddComponent<MissionSurvival>(), "_uiTaskList");
        MissionDialogue();
    }

    /// <summary>
    /// The army battle: from the carrier the player flies two navigation points to the front, where two allied fighters
    /// and an allied warship fight two enemy fighters and two enemy warships; when the enemies are gone the way back
    /// leads to the carrier, and landing on it ends the mission. The menu's Training picks it or the training at random.
    /// </summary>
    static partial void RegisterMissionLevels()
    {
        Engine.RegisterScene("03_ArmyBattle", () =>
        {
            var loader = Add("SceneLoader", null).AddComponent<SceneLoader>();
            Set(loader, "_scenesNames", new List<string> { "BattleGui", "03_ArmyBattle_enviroment" });
            TrainingBattle();
            var skat = MissionBasics();
            var battle = Add("Mission", null).AddComponent<MissionArmyBattle>();
            Engine.KeepEmpty(battle, "_uiTaskList");
            battle._skat = skat;
            battle._skatLandingPoint = skat._landingPoint;
            battle._way1 = Way("NavPoint", null, new Vector3(0f, 150f, -600f), new Vector3(0f, 150f, 0f));
            // The way back flies with the carrier: one point behind its deck, within its landing radius.
            battle._returnWay = Way("ReturnPoint", skat.transform, new Vector3(0f, 30f, -250f));
            Unit("AllyFighter", "AllyFighter1", new Vector3(-200f, 150f, -300f), 0f, true);
            Unit("AllyFighter", "AllyFighter2", new Vector3(200f, 150f, -300f), 0f, true);
            Unit("EnemyBoat", "AllyWarship", new Vector3(-300f, 0f, -200f), 0f, true).GetComponent<ArtifitialIntelegenceTeam>()._currentTeam =
                AritifitialIntelegenceTeam.ALLY;
            Unit("EnemyFighter", "EnemyFighter1", new Vector3(-150f, 150f, 500f), 180f, true);
            Unit("EnemyFighter", "EnemyFighter2", new Vector3(150f, 150f, 600f), 180f, true);
            Unit("EnemyBoat", "EnemyWarship1", new Vector3(-100f, 0f, 700f), 180f, true);
            Unit("EnemyBoat", "EnemyWarship2", new Vector3(100f, 0f, 800f), 180f, true);
            MissionDialogue();
        });
        Engine.RegisterScene("03_ArmyBattle_enviroment", Environment);
    }

    /// <summary>
    /// What a mission adds to the battle's objects: the mission round (GameModeMission), the AI's patrol area and the
    /// flying carrier "Skat" 1200 m behind the spawn, heading north, with its deck point and its turning radar.
    /// </summary>
    private static Mothership MissionBasics()
    {
        var gameMode = Object.FindObjectOfType<GameMode>();
        gameMode.DefaulMode = RoundType.BB_MISSION;
        gameMode.gameObject.AddComponent<GameModeMission>();
        Add("Scene", null, typeof(SceneBehaviour)).GetComponent<SceneBehaviour>().SceneSizes = new Vector3(2000f, 200f, 2000f);

        var skat = Add("Skat", null).AddComponent<Mothership>();
        skat.transform.position = new Vector3(0f, 120f, -1200f);
        skat._landingPoint = Add("Deck", skat.transform).transform;
        skat._landingPoint.localPosition = new Vector3(0f, 8f, 0f);
        skat._forwardSpeed = 5f;
        skat._orientSpeed = 0.5f;
        var radar = Add("Radar", skat.transform).AddComponent<Rotate>();
        radar.RotateAngle = Vector3.up;
        radar.RotateSpeed = 90f;
        return skat;
    }

    /// <summary>
    /// The aircraft HUD's task list (the gui scene's; shown in mission rounds): one row a task in progress. The level's
    /// mission gets it, and the training its HUD, as the scene's author links them.
    /// </summary>
    static partial void HudTaskList(UiPlayerAcircrafthud hud)
    {
        var list = Add("TaskList", hud.transform, typeof(RectTransform)).AddComponent<UiPlayerTaskList>();
        list._rootOfTasks = (RectTransform)Add("Tasks", list.transform, typeof(RectTransform)).transform;
        list._ItemRectTransform = list._rootOfTasks;
        list._taskItam = Add("Task", list.transform, typeof(RectTransform)).AddComponent<UiTaskItem>();
        list._taskItam._taskName = Label(list._taskItam.transform, "Name", "");
        list._taskItam._taskDescription = Label(list._taskItam.transform, "Description", "");
        list._taskItam.gameObject.SetActive(false);
        hud._taskList = list;
        var mission = Object.FindObjectOfType<MissionBase>();
        if (mission != null)
        {
            mission._uiTaskList = list;
        }
        if (mission is MissionTraining)
        {
            Set(mission, "_playerAircraftHud", hud);
        }
    }

    /// <summary>A route of navigation points named name1, name2...: world points, or local points of a parent.</summary>
    private static NavigationPointWay Way(string name, Transform parent, params Vector3[] points)
    {
        var way = new NavigationPointWay { _navigationPoints = new List<NavigationPoint>() };
        for (int i = 0; i < points.Length; i++)
        {
            var point = Add(name + (i + 1), parent, typeof(Targetable)).AddComponent<NavigationPoint>();
            point.transform.localPosition = points[i];
            point._reachAudio = new AudioClip { name = "NavPointReached" };
            way._navigationPoints.Add(point);
        }
        return way;
    }

    /// <summary>A copy of an AI unit prefab (start/SurvivalScene.cs) at a place and heading; it ignores the level's navigation points.</summary>
    private static GameObject Unit(string prefab, string name, Vector3 position, float heading, bool active)
    {
        var unit = Object.Instantiate(Resources.Load<GameObject>(prefab), position, Quaternion.Euler(0f, heading, 0f));
        unit.name = name;
        foreach (var point in Object.FindObjectsOfType<NavigationPoint>())
        {
            unit.GetComponent<AritifitialInteligence>().AddInIgroneTargetList(point.GetComponent<Targetable>());
        }
        unit.SetActive(active);
        return unit;
    }

    /// <summary>
    /// The radio dialogue: its heroes and lines (names and texts are terms of the term table, each line has its voice
    /// clip), the player that queues and voices them, and the subtitle panel with the speaker's name and icon (a click on
    /// it skips the line); beside it the unit voices' player with the wingmen's calls queued.
    /// </summary>
    private static void MissionDialogue()
    {
        var store = Add("MissionDialogue", null).AddComponent<UOW_MissionDialogueBase>();
        store.DialogueHeroes = new List<DialogueHero>();
        foreach (var hero in new[] { "Commander", "Wingman" })
        {
            store.DialogueHeroes.Add(new DialogueHero { ID = hero, DisplayNameID = "Dialogue/" + hero, Icon = Resources.Load<Sprite>("Heroes/" + hero) });
        }
        store.DialogueStack = new List<DialogueBaseStack>
        {
            DialogueLine("SurvivalDialog1", "Commander", 4f),
            DialogueLine("MissileLaunch1", "Wingman", 1.5f),
            DialogueLine("TargetDestroy1", "Wingman", 2f)
        };
        Add("Dialogue", null).AddComponent<UW_Dialogue>().UIPingSound = new AudioClip { name = "Ping" };

        var ui = Add("DialogueUi", null, typeof(RectTransform)).AddComponent<UiDialogueBehaiour>();
        var panel = Add("Panel", ui.transform, typeof(RectTransform));
        ui.DialogRootPanel = panel;
        ui.DialogPanel = new DialogInterface
        {
            BlackSprite = Add("BlackSide", panel.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>(),
            Icon = Add("Icon", panel.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>(),
            AuthorLabel = Label(panel.transform, "Author", ""),
            DialogLabel = Label(panel.transform, "Text", "")
        };
        panel.AddComponent<Button>().onClick.AddListener(Object.FindObjectOfType<UW_Dialogue>().TrySkipDialog);
        panel.SetActive(false);

        var speech = Add("Speech", null).AddComponent<UW_Speech>();
        speech.SpeechStack = new List<SpeechStackItem>();
        foreach (var voice in new[] { "Engaging", "CoverMe", "SplashOne" })
        {
            speech.SpeechStack.Add(new SpeechStackItem { SpeechClip = new AudioClip { name = voice, length = 1f }, DelayAfterStart = 0.5f });
        }
    }

    private static DialogueBaseStack DialogueLine(string id, string hero, float length)
    {
        var line = new DialogueStackItem { SpeechClip = new AudioClip { name = id, length = length }, DescriptionID = "Dialogue/" + id };
        return new DialogueBaseStack { ID = id, HeroID = hero, Reference = line };
    }
}
