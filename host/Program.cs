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
    public const string Usage = "tap | key NAME | click NAME | slide NAME VALUE | type CONTROL TEXT | wait SECONDS | pause | resume | screen | quit";

    /// <summary>Arguments: [persistent-data-folder] [--cheats] [--locale LOCALE], e.g. --locale de_DE for a phone set to German.</summary>
    public static void Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--write-levels") { LevelWriter.Write(args[1]); return; }
        var arguments = args.ToList();
        Scenes.TesterBuild = arguments.Remove("--cheats");
        int locale = arguments.IndexOf("--locale");
        if (locale >= 0 && locale + 1 < arguments.Count)
        {
            AndroidPhone.Locale = arguments[locale + 1];
            arguments.RemoveRange(locale, 2);
        }
        Start(arguments.Count > 0 ? arguments[0] : Path.Combine(Directory.GetCurrentDirectory(), "persistent-data"));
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
                case "slide":
                    Slide(argument);
                    break;
                case "type":
                    Type(argument);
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

    private static GameObject Active(string name)
    {
        return Player.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
    }

    /// <summary>
    /// Presses the button, or flips the toggle, of the active object with that name, else the IMGUI button with that
    /// label (pressed in the next OnGUI pass); then runs the frames that show the result.
    /// </summary>
    private static void Click(string name)
    {
        var target = Active(name);
        var button = target == null ? null : target.GetComponent<Button>();
        var toggle = target == null ? null : target.GetComponent<Toggle>();
        if (button == null && toggle == null)
        {
            Player.ClickGuiButton(name);
            Player.Frame();
        }
        else if (!(button ?? (Selectable)toggle).interactable) Console.WriteLine("'" + name + "' is not interactable");
        else if (button != null) button.onClick.Invoke();
        else toggle.isOn = !toggle.isOn;
        Player.Frame();
    }

    /// <summary>Moves the slider of the active object with that name to the value ("NAME VALUE"), then runs a frame.</summary>
    private static void Slide(string argument)
    {
        var parts = argument.Split(' ');
        var slider = parts.Length == 2 ? Active(parts[0])?.GetComponent<Slider>() : null;
        if (slider == null || !float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value))
        {
            Console.WriteLine("slide takes the name of an active slider and a value, e.g. slide MusicVolumeSlider 0.5");
            return;
        }
        slider.value = value;
        Player.Frame();
    }

    /// <summary>Types the text into the IMGUI text field named CONTROL ("CONTROL TEXT", as the cheat panel names its fields), then runs a frame.</summary>
    private static void Type(string argument)
    {
        var parts = argument.Split(new[] { ' ' }, 2);
        if (parts.Length < 2)
        {
            Console.WriteLine("type takes the name of a text field and the text, e.g. type FriendInvites.InviteFriends.count 2");
            return;
        }
        Player.TypeGuiText(parts[0], parts[1]);
        Player.Frame();
    }

    /// <summary>The renderer's stand-in: the active objects of the scene, each with its visible text.</summary>
    public static void PrintScreen(TextWriter output)
    {
        output.WriteLine("== " + SceneManager.GetActiveScene().name + " (time " + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "s)");
        foreach (var root in Player.Objects.Where(go => go.transform.parent == null && go.activeSelf)) Print(output, root.transform, 0);
        foreach (var line in Player.GuiLines) output.WriteLine("GUI " + line);
    }

    private static void Print(TextWriter output, Transform t, int depth)
    {
        var text = t.GetComponent<Text>()?.text ?? t.GetComponent<TMPro.TextMeshProUGUI>()?.text;
        var loadingManager = t.GetComponent<LoadingManager>();
        output.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? ": \"" + text.Replace("\n", "\\n") + "\"" : "")
            + (t.GetComponent<Button>() != null ? " [button]" : "")
            + (t.GetComponent<Toggle>() != null ? (t.GetComponent<Toggle>().isOn ? " [on]" : " [off]") : "")
            + (t.GetComponent<Slider>() != null ? " [" + t.GetComponent<Slider>().value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]" : "")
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
