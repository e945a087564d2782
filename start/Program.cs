// The start: the host's part. Sets the data folder and the backend stand-in, registers the scene table, runs the
// game's start-up tasks and loads the first scene, then reads one host command a line from standard input until it
// ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Backend;
using DraviBex.SharedLogic;
using DraviBex.SharedLogicBase;
using DraviBex.TaskQueueLib;
using ModernWarplanes;
using UnityDI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const string FirstScene = "Loduot";

    public static int Main(string[] args)
    {
        var dataPath = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "./data";
        // The build switch: TOURNAMENT_BUILD=1 makes this a tournament build.
        TournamentBuildType.Type = Environment.GetEnvironmentVariable("TOURNAMENT_BUILD") == "1" ? TournamentBuildTypeEnum.TOURNAMENT : TournamentBuildTypeEnum.NoTournament;
        Boot(dataPath);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line, Console.Out);
        }
        return 0;
    }

    /// <summary>
    /// Resets the engine onto dataPath, points the backend stand-in at its folder there, registers the scenes and
    /// prefabs, runs the game's start-up tasks, and loads the first scene.
    /// </summary>
    public static void Boot(string dataPath)
    {
        Engine.Reset(Path.GetFullPath(dataPath));
        BackendServer.DataPath = Path.Combine(Application.persistentDataPath, "backend");
        // The backend runs the same shared logic as the client, on its own copy of the profile.
        BackendServer.RunCommand = (profile, command) => GameSharedLogic.Run(profile, command, ContainerHolder.Container.Resolve<Definitions>());
        // The chat server stand-in (port: CHAT_PORT): this start hosts it unless one already answers there.
        Chat.ChatServer.StartUnlessAnswering();
        // log4net (the chat example's log) writes to the console.
        var log4netRepository = log4net.LogManager.GetRepository(typeof(ChatExample).Assembly);
        if (!log4netRepository.Configured)
        {
            log4net.Config.BasicConfigurator.Configure(log4netRepository);
        }
        // The Photon server stand-in (port: PHOTON_PORT): this start hosts it unless one already answers there.
        PhotonStandIn.Server.StartUnlessAnswering();
        // The asset host stand-in (port: ASSET_HOST_PORT): this start hosts it unless one already answers there.
        AssetHost.AssetHostServer.StartUnlessAnswering();
        AssetBundleManager.baseUrl = "127.0.0.1:" + AssetHost.AssetHostServer.Port + "/";
        Scenes.Register();
        var startUp = new TaskQueue();
        startUp.Add(new TaskInitDependencyInjection());
        startUp.Add(new TaskInitScene());
        startUp.Start();
        // The receipt validator stand-in answers at the address that the game's config names.
        ReceiptValidator.ReceiptValidatorServer.Url = ContainerHolder.Container.Resolve<DraviBex.ClientConfig.Config>().IapValidatorUrl;
        Engine.LoadScene(FirstScene);
    }

    /// <summary>Runs one host command; each command runs at least one frame.</summary>
    public static void Execute(string line, TextWriter output)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return;
        }
        var argument = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "frames":
                var count = Math.Max(1, int.Parse(argument, CultureInfo.InvariantCulture));
                for (var i = 0; i < count && !Engine.QuitRequested; i++)
                {
                    Engine.Frame();
                }
                return;
            case "click":
                Click(Find(argument, output));
                break;
            case "type":
                var typed = argument.Split(new[] { ' ' }, 2);
                var field = Find(typed[0], output)?.GetComponent<InputField>();
                if (field != null)
                {
                    field.text = typed.Length > 1 ? typed[1] : "";
                }
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                break;
            case "touch":
                var xy = argument.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                Engine.Touch(xy[0], xy[1]);
                break;
            case "release":
                Engine.ReleaseTouch();
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                break;
            case "show":
                Engine.Frame();
                Show(argument, output);
                return;
            default:
                output.WriteLine("unknown command: " + parts[0]);
                return;
        }
        Engine.Frame();
    }

    /// <summary>The active object at a path of names from a root ("Canvas/Shop/Tab1"), or with a unique name.</summary>
    public static GameObject Find(string path, TextWriter output)
    {
        var names = path.Split('/');
        var found = Engine.Roots().Where(g => g.activeInHierarchy && g.name == names[0])
            .Select(g => names.Length == 1 ? g.transform : g.transform.Find(string.Join("/", names.Skip(1))))
            .FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy);
        if (found == null)
        {
            var byName = Engine.LiveObjects().Where(g => g.activeInHierarchy && g.name == path).ToList();
            found = byName.Count == 1 ? byName[0].transform : null;
        }
        if (found == null)
        {
            output.WriteLine("no object at " + path);
        }
        return found == null ? null : found.gameObject;
    }

    private static void Click(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        var eventData = new PointerEventData(null);
        foreach (var handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(eventData);
        }
    }

    /// <summary>Prints the active objects under path (all roots when empty) with what their UI shows.</summary>
    public static void Show(string path, TextWriter output)
    {
        var roots = string.IsNullOrEmpty(path)
            ? Engine.Roots().Where(g => g.activeInHierarchy).ToList()
            : new[] { Find(path, output) }.Where(g => g != null).ToList();
        foreach (var root in roots)
        {
            Show(root.transform, 0, output);
        }
    }

    private static void Show(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        var shown = new List<string>();
        var text = t.GetComponent<Text>();
        if (text != null)
        {
            shown.Add("\"" + text.text + "\"");
        }
        var image = t.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            shown.Add("image " + image.sprite.name);
        }
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null)
        {
            shown.Add(toggle.isOn ? "[x]" : "[ ]");
        }
        var slider = t.GetComponent<Slider>();
        if (slider != null)
        {
            shown.Add("slider " + slider.value.ToString(CultureInfo.InvariantCulture));
        }
        output.WriteLine(new string(' ', depth * 2) + t.name + (shown.Count > 0 ? "  " + string.Join(" ", shown) : ""));
        foreach (Transform child in t)
        {
            Show(child, depth + 1, output);
        }
    }
}
