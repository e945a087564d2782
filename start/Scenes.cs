// The scene table: the root objects that each scene carries, with only the serialized values that a job needs and
// that no code default gives. Scenes and prefabs are not written as assets; the engine stand-in fills the rest.
using System;
using System.Collections.Generic;
using System.Reflection;
using DraviBex.UI;
using ModernWarplanes.Upgrades;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterSurvivalLevel();
    static partial void RegisterMissionLevels();
    static partial void TrainingMission();

    public static void Register()
    {
        Engine.RegisterScene("Loduot", MainMenu);
        Engine.RegisterScene("01_Training", Training);
        Engine.RegisterScene("BattleGui", BattleGuiScene);
        Engine.RegisterScene("01_Training_enviroment", Environment);
        Engine.RegisterPrefab(SceneLoader.GuiPrefabName, LoadingScreenPrefab);
        Engine.RegisterPrefab(GenericMessageBoxScreen.PrefabName, MessageBoxPrefab);
        RegisterBattle();
        RegisterEffects();
        RegisterSurvivalLevel();
        RegisterMissionLevels();
        RegisterRaidLevel();
        RegisterPortal();
        RegisterTournament();
    }

    private static GameObject Add(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>Sets a private serialized field, as a scene's author does in the inspector.</summary>
    private static void Set(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    private static void MainMenu()
    {
        var camera = Add("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";

        var audio = Add("Audio", null, typeof(BB_Settings));
        var audioSys = audio.AddComponent<BB_AudioSys>();
        audioSys._soundTrackEnable = true;
        audioSys._soundTrack = new[] { new AudioClip { name = "Soundtrack" } };
        Engine.KeepEmpty(audioSys, "_soundTrackCurrent");

        Add("PlayerName", null, typeof(PlayerName));
        Add("Lodout", null, typeof(BB_LodoutData), typeof(UpgradesController), typeof(BB_PlayerInfo));
        MenuScene();
    }

    /// <summary>A battle level: its loader adds the battle's gui scene and the level's environment.</summary>
    private static void Training()
    {
        var loader = Add("SceneLoader", null).AddComponent<SceneLoader>();
        Set(loader, "_scenesNames", new List<string> { "BattleGui", "01_Training_enviroment" });
        TrainingBattle();
        TrainingTarget();
        TrainingMission();
    }

    private static GameObject LoadingScreenPrefab()
    {
        return Add(SceneLoader.GuiPrefabName, null, typeof(RectTransform), typeof(Image), typeof(LoadingScreen));
    }

    /// <summary>The message box: caption, description and two buttons, each with its label.</summary>
    private static GameObject MessageBoxPrefab()
    {
        var box = Add(GenericMessageBoxScreen.PrefabName, null, typeof(RectTransform), typeof(Image));
        var screen = box.AddComponent<GenericMessageBoxScreen>();
        Set(screen, "_caption", Add("Caption", box.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        Set(screen, "_description", Add("Description", box.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        var buttonA = Add("ButtonA", box.transform, typeof(RectTransform), typeof(Image), typeof(Button));
        var buttonB = Add("ButtonB", box.transform, typeof(RectTransform), typeof(Image), typeof(Button));
        Set(screen, "_buttonA", buttonA.GetComponent<Button>());
        Set(screen, "_buttonALabel", Add("Label", buttonA.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        Set(screen, "_buttonB", buttonB.GetComponent<Button>());
        Set(screen, "_buttonBLabel", Add("Label", buttonB.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
        return box;
    }
}
