// The start: does the engine's part. It sets the folders, registers the scenes, loads scene 0 and runs the frame
// loop, reading the player's input as typed lines on standard input; `screen` prints what the renderer would show.
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Reflection;
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
    public const string Usage = "tap | key NAME | click NAME | wait SECONDS | pause | resume | screen | quit";

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "persistent-data"));
        Console.WriteLine("Type: " + Usage);
        Run(Console.In);
    }

    /// <summary>Launches the player as a phone would: the folders, the layers, the scenes, then scene 0 and its first frame.</summary>
    public static void Start(string persistentDataPath)
    {
        Directory.CreateDirectory(persistentDataPath);
        Player.Configure(persistentDataPath, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
        Player.SetLayers(Scenes.Layers);
        Scenes.Register();
        Player.Start();
        Player.Frame();
    }

    /// <summary>Carries out the typed lines until quit, the end of input, or the game quitting itself.</summary>
    public static void Run(TextReader input)
    {
        string line;
        bool quit = false;
        while (!quit && !Player.QuitRequested && (line = input.ReadLine()) != null)
        {
            var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    Input.QueueTap(new Vector2(Screen.width / 2f, Screen.height / 2f));
                    Player.Frame();
                    break;
                case "key":
                    if (Enum.TryParse(argument, true, out KeyCode key) && key != KeyCode.None) { Input.QueueKey(key); Player.Frame(); }
                    else Console.WriteLine("No key named '" + argument + "'; keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode)).Skip(1)));
                    break;
                case "click":
                    Click(argument);
                    break;
                case "wait":
                    if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds)) Player.Run(seconds);
                    else Console.WriteLine("wait takes seconds, e.g. wait 1.5");
                    break;
                case "pause":
                case "resume":
                    Player.Pause(words[0].ToLowerInvariant() == "pause");
                    Player.Frame();
                    break;
                case "screen":
                    PrintScreen(Console.Out);
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    Console.WriteLine("Unknown input '" + line.Trim() + "'; type: " + Usage);
                    break;
            }
        }
        Player.Quit();
    }

    /// <summary>Presses the button of the active object with that name, then runs a frame.</summary>
    private static void Click(string name)
    {
        var button = Player.Objects.Where(go => go.activeInHierarchy && go.name == name).Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) { Console.WriteLine("No active button named '" + name + "'"); return; }
        if (button.enabled && button.interactable) button.onClick.Invoke();
        else Console.WriteLine("'" + name + "' is not interactable");
        Player.Frame();
    }

    /// <summary>The renderer's stand-in: the active objects of the scene, each with its visible text.</summary>
    public static void PrintScreen(TextWriter output)
    {
        output.WriteLine("== " + SceneManager.GetActiveScene().name + " (time " + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "s)");
        foreach (var root in Player.Objects.Where(go => go.transform.parent == null && go.activeSelf)) Print(output, root.transform, 0);
    }

    private static void Print(TextWriter output, Transform t, int depth)
    {
        var text = t.GetComponent<Text>()?.text ?? t.GetComponent<TMPro.TextMeshProUGUI>()?.text;
        var loadingManager = t.GetComponent<LoadingManager>();
        output.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? ": \"" + text.Replace("\n", "\\n") + "\"" : "")
            + (t.GetComponent<Button>() != null ? " [button]" : "")
            + (loadingManager != null ? " [" + loadingManager.State + "]" : "")
            + LayerStates(t.GetComponent<LayerManager>()));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(output, t.GetChild(i), depth + 1);
    }

    /// <summary>The layers of a LayerManager as name=state, from its serialized layer definitions.</summary>
    private static string LayerStates(LayerManager layerManager)
    {
        if (layerManager == null) return "";
        var definitions = (IEnumerable)typeof(LayerManager).GetField("layerDefinitions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(layerManager);
        return " [layers: " + string.Join(", ", definitions.Cast<object>().Select(d => d.GetType().GetField("name").GetValue(d) + "=" + d.GetType().GetField("state").GetValue(d))) + "]";
    }
}
